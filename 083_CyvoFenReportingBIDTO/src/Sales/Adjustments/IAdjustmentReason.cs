/*
 * Contract matching AdjustmentReason property for property, so code can take any reason object
 * through this interface. DataContractSerializer reads DataMember from the concrete class, so
 * these attributes on the interface do not decide what gets serialized.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Adjustments
{
    public interface IAdjustmentReason
    {
        [DataMember]
        Guid AdjustmentReasonId { get; set; }
        [DataMember]
        string Description { get; set; }
        [DataMember]
        Guid AdjustmentTypeId { get; set; }
        [DataMember]
        decimal DefaultAmount { get; set; }
        [DataMember]
        bool AllowUserDefinableAmount { get; set; }
        [DataMember]
        bool IsPercentage { get; set; }
        [DataMember]
        bool ItemApplicable { get; set; }
        [DataMember]
        bool CheckApplicable { get; set; }
        [DataMember]
        bool IncludeItemsInGrossSales { get; set; }
        [DataMember]
        bool IsProgramAdjustment { get; set; }
    }
}
