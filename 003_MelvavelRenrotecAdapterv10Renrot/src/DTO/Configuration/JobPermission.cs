/*
 * Links a job to a permission by their two Guid keys alone.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class JobPermission
    {
        public Guid JobId { get; set; }

        public Guid PermissionId { get; set; }
    }
}
