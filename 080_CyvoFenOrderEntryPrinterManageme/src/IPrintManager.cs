/*
 * Defines printing with failover reporting through PrintFailover, or a single print with job
 * details and no failover.
 */
using Renrotec.PrintEngine.HTMLReport;

namespace CyvoFen.OrderEntry.PrinterManagement
{
    public interface IPrintManager
    {
        bool PrintDocument(IPrintable document, int copies = 1);
        bool PrintDocumentWithoutFailover(IPrintable document, int copies, PrintDocumentDetails details);

        event PrinterFailoverHandler PrintFailover;
        
    }
}
