/*
 * Describes a permission with a name, a numeric code and an optional application, and holds the
 * PermissionFunction rows that link it to functions.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    
    public partial class Permission
    {
        public Permission()
        {
            // Starting with an empty list lets callers add links to a new instance without a null
            // check.
            this.PermissionFunctions = new List<PermissionFunction>();
        }
    
        public System.Guid PermissionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int PermissionCode { get; set; }
        public Nullable<System.Guid> ApplicationId { get; set; }
    
        public virtual ICollection<PermissionFunction> PermissionFunctions { get; set; }
    }

}
