/*
 * Extends IDataPoint with a DsrDataPointType that tags each point.
 */
using CyvoFen.Core.DTO.Reporting.Shared;

namespace CyvoFen.Core.DTO.Reporting.Dsr
{
    public interface IDsrDataPoint : IDataPoint
    {
        DsrDataPointType DataPointType { get; set; }
    }
}
