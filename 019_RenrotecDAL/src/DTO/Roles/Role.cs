/*
 * Role with its permission links and payment options; its id is not serialized, while name and
 * description must be present when deserializing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract()]
    public class Role
    {
        public Guid RoleId { get; set; }

        [DataMember(Name = "Name", IsRequired = true)]
        public virtual string Name { get; set; }

        [DataMember(Name = "Description", IsRequired = true)]
        public virtual string Description { get; set; }

        [DataMember()]
        public virtual List<RolePermission> RolePermissions { get; set; }

        /// <summary>
        /// Serialized under the name PaymentOptions, so payloads use that key instead of the
        /// property name.
        /// </summary>
        [DataMember(Name = "PaymentOptions")]
        public virtual List<JobPaymentOption> JobPaymentOptions { get; set; }
    }
}
