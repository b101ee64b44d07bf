/*
 * Join entity linking one Permission to one Function; both keys are non-nullable Guids, so each
 * row needs both ends.
 */
using System;

namespace Renrotec.DAL
{
    public partial class PermissionFunction
    {
        public System.Guid PermissionFunctionId { get; set; }
        public System.Guid PermissionId { get; set; }
        public System.Guid FunctionId { get; set; }
        public virtual Function Function { get; set; }
        public virtual Permission Permission { get; set; }
    }
}
