using System;
using System.Drawing.Printing;

namespace Renrotec.PrintEngine.HTMLReport.Interfaces
{    
    /// <summary>
    /// Object for printing given text or a heading and text
    /// </summary>
    public interface IPrintableDocument : IDisposable
    {
        /// <summary>
        /// ColumnWidth is the character count per printed line.
        /// </summary>
        string PrinterName { get; set; }
        int ColumnWidth { get; set; }
        bool SupportsColor { get; set; }
        bool SupportsInvertedText { get; set; }
        void Print();
        /// <summary>
        /// Sends the string to the printer as-is, so control sequences reach it unchanged.
        /// </summary>
        void SendRawString(String input);
        event PrintEventHandler BeginPrint;

        event PrintPageEventHandler PrintPage;
    }
}
