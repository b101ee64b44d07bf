/*
 * Groups adjustment data points into three lists: one for voids, one for comps and one for
 * discounts.
 */
using System.Collections.Generic;
using CyvoFen.Core.DTO.Reporting.Shared;

namespace CyvoFen.Core.DTO.Reporting.Adjustments
{
    public interface IAdjustmentSummary
    {
        List<DataPoint> Voids { get; set; }
        List<DataPoint> Comps { get; set; }
        List<DataPoint> Discounts { get; set; }
    }
}
