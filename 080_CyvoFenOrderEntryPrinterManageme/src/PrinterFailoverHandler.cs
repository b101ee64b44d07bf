/*
 * Signature for handlers of IPrintManager.PrintFailover, receiving sender and failover details.
 */
namespace CyvoFen.OrderEntry.PrinterManagement
{
    public delegate void  PrinterFailoverHandler(object sender, PrinterFailoverEventArgs e);
}
