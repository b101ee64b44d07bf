/*
 * Serializable data contract carrying one job's settings: identity and text, a tip share, an
 * optional labor category link, schedule enforcement with four clock-in and clock-out tolerances
 * and their override flags, and a tip declaration rule. Every property is a DataMember, so each
 * one crosses DataContractSerializer under its own name.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class Jobs
    {
        [DataMember]
        public System.Guid JobId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public Nullable<int> ExternalCode { get; set; }
        [DataMember]
        public decimal TipSharePct { get; set; }
        [DataMember]
        public Nullable<System.Guid> LaborCategoryId { get; set; }
        [DataMember]
        public bool EnforceSchedule { get; set; }
        /// <summary>
        /// The four clock tolerances are Nullable&lt;int&gt;, so null stays distinct from zero. A
        /// null tolerance is written as a nil element rather than 0.
        /// </summary>
        [DataMember]
        public Nullable<int> ClockInEarly { get; set; }
        [DataMember]
        public Nullable<int> ClockOutEarly { get; set; }
        [DataMember]
        public Nullable<int> ClockInLate { get; set; }
        [DataMember]
        public Nullable<int> ClockOutLate { get; set; }
        [DataMember]
        public bool ClockInEarlyAllowOverride { get; set; }
        [DataMember]
        public bool ClockInLateAllowOverride { get; set; }
        [DataMember]
        public bool ClockOutEarlyAllowOverride { get; set; }
        [DataMember]
        public bool ClockOutLateAllowOverride { get; set; }
        [DataMember]
        public int TipDeclarationRule { get; set; }
    }
}
