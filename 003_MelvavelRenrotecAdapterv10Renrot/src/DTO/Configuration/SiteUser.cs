/*
 * Join record linking a user to a site, with a nullable AssignedSite flag and a key code.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class SiteUser
    {
        public Guid SiteUserId { get; set; }

        public Guid SiteId { get; set; }

        public Guid UserId { get; set; }

        public bool? AssignedSite { get; set; }

        public string KeyCode { get; set; }
    }
}
