/*
 * Function record with a numeric FunctionCode, linked many-to-many to permissions.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using global::Renrotec.Integration.Attributes;

    public class Function
    {
        /// <summary>
        /// Permissions starts as an empty list, so callers can add to it without a null check.
        /// </summary>
        public Function()
        {
            Permissions = new List<Permission>();
        }

        [Key]
        public Guid FunctionId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int FunctionCode { get; set; }

        /// <summary>
        /// Permission.Functions carries the same PermissionFunctions join-table name, so the two
        /// lists describe one relation from both sides.
        /// </summary>
        [JoinTable("PermissionFunctions")]
        public virtual ICollection<Permission> Permissions { get; set; }
    }
}
