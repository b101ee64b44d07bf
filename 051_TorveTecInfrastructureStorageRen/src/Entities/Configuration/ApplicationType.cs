/*
 * Names one kind of application; ApplicationConfiguration refers to it through ApplicationTypeId
 * and a navigation property.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class ApplicationType : Entity
    {
        public Guid ApplicationTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public ApplicationType()
        {
        }
    }
}
