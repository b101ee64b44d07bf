/*
 * Contract for a dated, named line carrying a decimal value.
 */
using System;

namespace Renrotec.Reports.Classes.Common
{
    public interface IBusinessDateLineNameValue
    {
        DateTime BusinessDate { get; set; }
        string LineName { get; set; }
        decimal Value { get; set; }
    }
}
