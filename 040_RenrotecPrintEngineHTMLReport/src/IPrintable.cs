using CyvoFen.Core.DTO.Reporting;
using System.Collections.Generic;

namespace Renrotec.PrintEngine.HTMLReport
{
    public interface IPrintable
    {
        /// <summary>
        /// The name of the document (SalesTransaction.DocumentName, Check.DocumentName, PrintRequest.DocumentName)
        /// </summary>
        string DocumentName { get; }

        /// <summary>
        /// The maximum number of items per report page (only applies to Packing Slips)
        /// </summary>
        int MaxItemsPerReceipt { set; get; }

        /// <summary>
        /// The names of the printers to send the document to
        /// </summary>
        List<string> DestinationPrinterNames { get; set; }

        /// <summary>
        /// The printer currently being printed to, one of DestinationPrinterNames.
        /// </summary>
        string CurrentPrinterName { get; set; }
        /// <summary>
        /// Print the report
        /// </summary>
        void Print();
    }
}
