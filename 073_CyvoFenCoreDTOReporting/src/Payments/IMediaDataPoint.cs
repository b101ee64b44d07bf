/*
 * Internal contract that adds a charged-tips decimal to the shared reporting data point.
 */
namespace CyvoFen.Core.DTO.Reporting.Payments
{
    using CyvoFen.Core.DTO.Reporting.Shared;

    internal interface IMediaDataPoint : IDataPoint
    {
        decimal ChargedTips { get; set; }
    }
}
