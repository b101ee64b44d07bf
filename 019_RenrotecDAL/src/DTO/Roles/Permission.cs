/*
 * Permission record plus a class that wraps each linked Function. The id is not serialized, while
 * name and description are required when deserializing. The constructor sets nothing, so
 * PermissionFunctions stays null until it is assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract()]
    public class Permission
    {
        public Guid PermissionId { get; set; }

        [DataMember(Name = "Name", IsRequired = true)]
        public virtual string Name { get; set; }

        [DataMember(Name = "Description", IsRequired = true)]
        public virtual string Description { get; set; }

        [DataMember()]
        public int PermissionCode { get; set; }

        [DataMember()]
        public ICollection<PermissionFunction> PermissionFunctions { get; set; }

        public Permission()
        {
        }
    }

    [DataContract()]
    public class PermissionFunction
    {
        [DataMember()]
        public Function Function { get; set; }
    }
}
