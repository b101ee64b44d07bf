/*
 * Join record that ties one Permission to one Function, holding both Guid keys alongside the
 * matching navigation properties and its own PermissionFunctionId.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    
    public class PermissionFunction : Entity {
        
        public virtual Function Function { get; set; }
        
        public virtual Permission Permission { get; set; }
        
        public System.Guid PermissionFunctionId { get; set; }
        
        public System.Guid PermissionId { get; set; }
        
        public System.Guid FunctionId { get; set; }
    }
}
