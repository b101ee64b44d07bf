/*
 * Join row giving one user role access to one area, with its own Guid key beside the two required
 * foreign keys and their virtual navigations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// User role allowed in an area.
    /// </summary>
    public class AreaRole
    {
        public System.Guid AreaRoleId { get; set; }
        public System.Guid AreaId { get; set; }
        public System.Guid UserRoleId { get; set; }
        public virtual Area Area { get; set; }
        public virtual UserRole UserRole { get; set; }
    }
}
