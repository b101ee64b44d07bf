/*
 * A data point for one labor category, identified by Guid and carrying a percentage.
 */
using System;
using CyvoFen.Core.DTO.Reporting.Shared;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface ICategoryLaborDataPoint : IDataPoint
    {
        Guid CategoryId { get; set; }
        decimal Percentage { get; set; }
    }
}
