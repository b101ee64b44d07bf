/*
 * Net sales and labor cost for one hour, each paired with a Total figure, all held as decimals.
 */
using System;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface IHourlyInfo
    {
        DateTime Hour { get; set; }
        decimal HourlyNetSales { get; set; }
        decimal TotalNetSales { get; set; }
        decimal HourlyLaborCost { get; set; }
        decimal TotalLaborCost { get; set; }
    }
}
