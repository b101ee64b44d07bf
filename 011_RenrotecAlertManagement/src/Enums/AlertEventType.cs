/*
 * Numbered kinds of alert trigger; OnFinalize takes the implicit value 3.
 */
namespace Renrotec.AlertManagement.Enums
{
    public enum AlertEventType
    {
        Immediate = 0,
        OnSubmit = 1,
        OnPrintCheck = 2,
        OnFinalize,
        ItemsAddedToCheck = 4,
        PrintReceipt = 5,
        OrderComplete = 6
    }
}
