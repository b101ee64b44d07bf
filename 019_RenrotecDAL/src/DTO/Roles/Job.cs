/*
 * Describes a job, its clock-in and clock-out limits, its tip rule and its child collections for
 * permissions, payment options, area access, adjustment reasons and workflows. Each child links
 * back by JobId. Under DataContractSerializer, JobId, Name and Description are required, so
 * reading a payload that lacks any of them fails. TipSharePct has no DataMember and is not
 * serialized at all.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class Job
    {
        /// <summary>
        /// IsRequired makes deserialization throw when the element is absent; Name repeats the
        /// property name, so the wire name matches it.
        /// </summary>
        [DataMember(IsRequired = true, Name = "JobId")]
        public Guid JobId { get; set; }

        [DataMember(IsRequired = true, Name = "Name")]
        public virtual string Name { get; set; }

        [DataMember(IsRequired = true, Name = "Description")]
        public virtual string Description { get; set; }

        [DataMember]
        public Guid? LaborCategoryId { get; set; }

        [DataMember]
        public bool EnforceSchedule { get; set; }

        /// <summary>
        /// The four clock limits are nullable, so null stays distinct from zero, and each limit has
        /// a matching AllowOverride flag below.
        /// </summary>
        [DataMember]
        public int? ClockInEarly { get; set; }

        [DataMember]
        public int? ClockOutEarly { get; set; }

        [DataMember]
        public int? ClockInLate { get; set; }

        [DataMember]
        public int? ClockOutLate { get; set; }

        [DataMember]
        public bool ClockInEarlyAllowOverride { get; set; }

        [DataMember]
        public bool ClockOutEarlyAllowOverride { get; set; }

        [DataMember]
        public bool ClockInLateAllowOverride { get; set; }

        [DataMember]
        public bool ClockOutLateAllowOverride { get; set; }
        
        /// <summary>
        /// Without DataMember this value comes back as its default, zero, after a DataContract
        /// round trip.
        /// </summary>
        public decimal TipSharePct { get; set; }

        [DataMember]
        public Renrotec.DAL.Commons.Enumerators.TipDeclarationRuleEnum TipDeclarationRule { get; set; }

        [DataMember]
        public ICollection<JobPermission> JobPermissions { get; set; }

        [DataMember]
        public ICollection<JobPaymentOption> JobPaymentOptions { get; set; }

        [DataMember]
        public ICollection<JobAreasAccess> JobAreasAccesses { get; set; }

        [DataMember]
        public ICollection<JobAdjustmentReason> JobAdjustmentReasons { get; set; }

        [DataMember]
        public ICollection<JobWorkflow> JobWorkflows { get; set; }
    }
}
