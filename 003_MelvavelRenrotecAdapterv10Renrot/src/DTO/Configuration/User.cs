/*
 * User record with names, nickname, key code, external code and a disabled flag, linked to
 * permissions, job rates, site links, role links and an external mapping. The Password property
 * never returns null or empty text; it substitutes a fixed placeholder instead.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;

    using global::Renrotec.Integration.Attributes;

    public class User
    {
        /// <summary>
        /// Starts empty, so an unset password reads back as the placeholder on first access.
        /// </summary>
        private string password = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public User()
        {
            // Only Permissions and UserRoles are created; UserJobRates and SiteUsers stay null
            // until assigned.
            Permissions = new List<Permission>();
            UserRoles = new List<UserRole>();
        }

        [Key]
        public Guid UserId { get; set; }

        [JoinTable("UserPermissions")]
        public virtual ICollection<Permission> Permissions { get; set; }

        public string UserName { get; set; }

        public string UserName2 { get; set; }

        public string Nickname { get; set; }

        public string FullName { get; set; }

        public bool Disabled { get; set; }

        [JoinTable("UserJobRates")]
        public virtual ICollection<UserJobRate> UserJobRates { get; set; }

        public string Password
        {
            get
            {
                // Null and empty are treated alike: either is replaced by the placeholder and
                // stored in the field, so a read changes state. Example: set Password to "" and
                // read it, and "emptypassword" comes back and stays until set again.
                if (string.IsNullOrEmpty(this.password))
                {
                    this.password = "emptypassword";
                }

                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        public string KeyCode { get; set; }

        public int? ExternalCode { get; set; }

        public virtual UserExternalMap UserExternalMap { get; set; }
        public virtual ICollection<SiteUser> SiteUsers { get; set; }

        public virtual ICollection<UserRole> UserRoles { get; set; }
    }
}
