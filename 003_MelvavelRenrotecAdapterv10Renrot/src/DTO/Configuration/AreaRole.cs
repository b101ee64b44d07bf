/*
 * Links an area to a user role by pairing AreaId with UserRoleId, under its own AreaRoleId key.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class AreaRole
    {
        public Guid AreaRoleId { get; set; }

        public Guid AreaId { get; set; }

        public Guid UserRoleId { get; set; }
    }
}
