/*
 * Join row linking one Permission to one Function by their Guids, with a navigation property to
 * the Function only.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class PermissionFunction
    {
        public System.Guid PermissionFunctionId { get; set; }
        public System.Guid PermissionId { get; set; }
        public System.Guid FunctionId { get; set; }
    
        public virtual Function Function { get; set; }
    }

}
