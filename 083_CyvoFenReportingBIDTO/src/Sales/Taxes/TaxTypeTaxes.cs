namespace CyvoFen.Reporting.BI.DTO.Sales.Taxes
{
    /// <summary>
    /// The tax type taxes.
    /// </summary>
    public class TaxTypeTaxes : TaxBase
    {
    }
}
