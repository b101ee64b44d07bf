/*
 * Two-way choice of whether printed output includes prices.
 */
namespace CyvoFen.OrderEntry.PrinterManagement
{
    public enum PrintPricedOption {PrintPrices, DontPrintPrices}
}
