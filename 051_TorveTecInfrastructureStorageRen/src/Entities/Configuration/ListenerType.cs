/*
 * Names and describes one listener type, identified by a Guid key.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class ListenerType : Entity
    {
        public ListenerType()
        {
        }

        public Guid ListenerTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
