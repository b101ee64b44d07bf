/*
 * Function record whose id is not a data member, so serialized copies carry only name and
 * description, and a payload missing either fails deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract()]
    public class Function
    {
        public Guid FunctionId { get; set; }

        [DataMember(Name = "Name", IsRequired = true)]
        public virtual string Name { get; set; }

        [DataMember(Name = "Description", IsRequired = true)]
        public virtual string Description { get; set; }
   }
}
