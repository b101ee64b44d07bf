/*
 * Holds an application type's key, name and description; ApplicationConfiguration points to it
 * both by ApplicationTypeId and by reference.
 */
#region

using System;

#endregion

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    public class ApplicationType
    {
        public ApplicationType()
        {
        }

        public Guid ApplicationTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
