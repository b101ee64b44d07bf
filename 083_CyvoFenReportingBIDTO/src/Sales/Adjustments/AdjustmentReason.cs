/*
 * Serializable definition of an adjustment reason: a description, a type id, a default amount and
 * flags for how and where it applies. Only properties marked DataMember travel through
 * data-contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Adjustments
{
    [Serializable]
    [DataContract]
    public class AdjustmentReason : IAdjustmentReason

    {
        [DataMember]
        public Guid AdjustmentReasonId { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public Guid AdjustmentTypeId { get; set; }
        [DataMember]
        public decimal DefaultAmount { get; set; }
        [DataMember]
        public bool AllowUserDefinableAmount { get; set; }
        /// <summary>
        /// IsPercentage only flags how DefaultAmount is to be read; this class does no calculation
        /// with it.
        /// </summary>
        [DataMember]
        public bool IsPercentage { get; set; }
        [DataMember]
        public bool ItemApplicable { get; set; }
        [DataMember]
        public bool CheckApplicable { get; set; }
        [DataMember]
        public bool IncludeItemsInGrossSales { get; set; }
        [DataMember]
        public bool IsProgramAdjustment { get; set; }
    }
}
