/*
 * Carries a business date both as a string and as a DateTime.
 */
using System;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface IBusinessDate
    {
        string BusinessDate { get; set; }
        DateTime BusinessDateTime { get; set; }
    }
}
