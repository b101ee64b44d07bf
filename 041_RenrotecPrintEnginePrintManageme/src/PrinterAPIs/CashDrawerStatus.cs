/*
 * Possible cash drawer states returned by the IPrintEngineManager drawer-status polling methods.
 */
namespace Renrotec.PrintEngine.PrintManagement.PrinterAPIs
{
    public enum CashDrawerStatus
    {
        Closed = 0,
        Open = 1,
        Unknown = 2,
        NotApplicable = 3
    }
}
