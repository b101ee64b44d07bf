/*
 * Declares a check accumulator: checks are added one at a time and removed as a list, and sales
 * tax is read back as total, owed, forgiven and per-type figures.
 */
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.Taxes;

namespace CyvoFen.Reporting.BI.Interfaces
{
    public interface ICheckProcessor
    {
        void AddCheck(Check check);
        void RemoveCheck(List<Check> checks);

        IEnumerable<Check> GetSalesRefundAndPaidoutChecks();

        decimal SalesTax { get; }
        decimal SalesTaxOwed { get; }
        decimal SalesTaxForgiven { get; }

        Dictionary<System.Guid, TaxTypeTaxes> SalesTaxByType { get; }
    }
}
