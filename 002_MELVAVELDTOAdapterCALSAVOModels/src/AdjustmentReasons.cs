using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AdjustmentReasons.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AdjustmentReasons
    {

        /// <summary>
        ///   Field name: "AdjustmentReasonID"
        /// </summary>
        [DataMember]
        public Guid AdjustmentReasonID { get; set; }

        /// <summary>
        ///   Field name: "Description"
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///   Field name: "AdjustmentTypeID"
        /// </summary>
        [DataMember]
        public Guid AdjustmentTypeID { get; set; }

        /// <summary>
        ///   Field name: "DefaultAmount"
        /// </summary>
        [DataMember]
        public decimal? DefaultAmount { get; set; }

        /// <summary>
        ///   Field name: "IsPercentage"
        /// </summary>
        [DataMember]
        public bool IsPercentage { get; set; }

        /// <summary>
        ///   Field name: "ItemApplicable"
        /// </summary>
        [DataMember]
        public bool ItemApplicable { get; set; }

        /// <summary>
        ///   Field name: "CheckApplicable"
        /// </summary>
        [DataMember]
        public bool CheckApplicable { get; set; }

        /// <summary>
        ///   Field name: "AllowUserDefinableAmount"
        /// </summary>
        [DataMember]
        public bool AllowUserDefinableAmount { get; set; }

        /// <summary>
        ///   Field name: "IsTaxable"
        /// </summary>
        [DataMember]
        public bool IsTaxable { get; set; }

        /// <summary>
        ///   Field name: "IncludeItemsInGrossSales"
        /// </summary>
        [DataMember]
        public bool? IncludeItemsInGrossSales { get; set; }

        /// <summary>
        ///   Field name: "IsSystemGenerated"
        /// </summary>
        [DataMember]
        public bool IsSystemGenerated { get; set; }

        /// <summary>
        ///   Field name: "IsProgramAdjustment"
        /// </summary>
        [DataMember]
        public bool IsProgramAdjustment { get; set; }

        /// <summary>
        ///   Field name: "Barcode"
        /// </summary>
        [DataMember]
        public string Barcode { get; set; }
        /// <summary>
        /// Nullable, so a missing start leaves the reason without a lower time bound. Serialized as
        /// a DataMember like the neighbouring fields, so renaming the property changes the contract
        /// field name.
        /// </summary>
        [DataMember]
        public DateTime? StartDateTime { get; set; }
        /// <summary>
        /// Nullable end time, paired with StartDateTime. Nothing in this record checks that the end
        /// falls after the start; any such rule has to be enforced by the code that reads it.
        /// </summary>
        [DataMember]
        public DateTime? EndDateTime { get; set; }

        /// <summary>
        ///   Field name: "AllowDiscountUsedMultipleTimes"
        /// </summary>
        [DataMember]
        public bool AllowDiscountUsedMultipleTimes { get; set; }

        /// <summary>
        ///   Field name: "ExternalCode"
        /// </summary>
        [DataMember]
        public int ExternalCode { get; set; }

        /// <summary>
        ///   Field name: "Memo"
        /// </summary>
        [DataMember]
        public int Memo { get; set; }

        /// <summary>
        ///   Field name: "ExternalCode2"
        /// </summary>
        [DataMember]
        public string ExternalCode2 { get; set; }

        /// <summary>
        ///   Enables internal signalling system to designate this adjustment as one that triggers an alert system
        /// </summary>
        [DataMember]
        public bool Alert { get; set; }

        /// <summary>
        ///   Field name: "DollarThreshold"
        ///   Dollar Limit for Alert trigger system
        /// </summary>
        [DataMember]
        public decimal? DollarThreshold { get; set; }

        /// <summary>
        ///   Field name: "PercentageThreshold"
        ///   Percentage Limit for Alert trigger system
        /// </summary>
        [DataMember]
        public decimal? PercentageThreshold { get; set; }
        /// <summary>
        /// Exchanged as a plain bool. Because it is not nullable, a record that omits this member
        /// deserializes as false.
        /// </summary>
        [DataMember]
        public bool IsExclusive { get; set; }
        /// <summary>
        /// Nullable decimal, so null and zero stay distinct values. A consumer can tell "no minimum
        /// set" apart from "minimum of 0.00".
        /// </summary>
        [DataMember]
        public decimal? MinSpend { get; set; }
        /// <summary>
        /// Non-nullable bool, so it defaults to false when the member is absent. Keep it as a
        /// DataMember so both ends of the exchange agree on the field name.
        /// </summary>
        [DataMember]
        public bool AlwaysApplyToAllEligibleItems { get; set; }
    }
}
