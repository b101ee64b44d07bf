/*
 * Kinds of sales adjustment, numbered in two ranges.
 */
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Adjustments
{
    public enum AdjustmentType
    {
        /// <summary>
        /// Void through TaxExempt take the values 0 to 5 by position, so a member inserted above
        /// them shifts every stored value. The members after them are pinned at 100 to 104.
        /// </summary>
        [EnumMember]
        Void,
        [EnumMember]
        Comp,
        [EnumMember]
        Discount,
        [EnumMember]
        TimeClock,
        [EnumMember]
        Refund,
        [EnumMember]
        TaxExempt,
        [EnumMember]
        GrossSalesAdjustment = 100,
        [EnumMember]
        SplitCheckSalesAdjustment = 101,
        [EnumMember]
        NetSalesAdjustment = 102,
        [EnumMember]
        AppToPayAdjustment = 103,
        [EnumMember]
        TaxExemptAdjustment = 104

    }
}
