/*
 * Lists the actions that lead to items being added to a check, tagging each with its own name and
 * a display label.
 */
namespace Renrotec.AuditLogManagement
{
    /// <summary>
    /// Numbers are implicit from zero, so inserting a member shifts every later value.
    /// </summary>
    public enum AddItemsToCheckAction
    {
        [DeviceInformationAttribute("UNKNOWN", "Unknown")]
        UNKNOWN,
        [DeviceInformationAttribute("SubmitOrder", "Submit Order Tapped")]
        SubmitOrder,
        [DeviceInformationAttribute("Payment", "Payment Tapped")]
        Payment,
        [DeviceInformationAttribute("SendNow", "Send Now Tapped")]
        SendNow,
        [DeviceInformationAttribute("PrintAllChecks", "Print Checks Tapped")]
        PrintAllChecks,
        [DeviceInformationAttribute("MoveItemToCheck", "Item Moved to Check")]
        MoveItemToCheck,
        [DeviceInformationAttribute("MergeChecks", "Checks Merged")]
        MergeChecks,
    }
}
