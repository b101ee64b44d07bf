/*
 * Tax flags shared by taxable sales entries; OrderAdjustment and CheckGratuity implement this
 * contract.
 */
namespace CyvoFen.Reporting.BI.DTO.Interface
{
    public interface ITaxable
    {
        bool IsTaxable { get; set; }
        bool TaxExempt { get; set; }
    }
}
