/*
 * Declares the fields shared by adjustment report rows: business date, type, reason, adjusted and
 * refunded amounts.
 */
using System;

namespace CyvoFen.Core.DTO.Reporting.Adjustments
{
    public interface IAdjustment
    {
        DateTime BusinessDate { get; set; }
        string AdjustmentType { get; set; }
        string AdjustmentReason { get; set; }
        decimal AdjustmentAmount { get; set; }
        decimal RefundAmount { get; set; }
    }
}
