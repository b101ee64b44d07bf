/*
 * Contract for disposable print servers that look up queue state by name.
 */
using System;

namespace CyvoFen.OrderEntry.PrinterManagement
{
    public interface IPrintServer : IDisposable
    {
        IQueueState GetPrintQueue(string queuename, PrintDocumentDetails details);
    }
}
