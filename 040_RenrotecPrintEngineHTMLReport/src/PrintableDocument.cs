/*
 * Wraps a System.Drawing PrintDocument behind IPrintableDocument. Its BeginPrint and PrintPage
 * events are raised again as this class's own events, and any exception from the handlers is
 * logged rather than passed on. Raw text can also go straight to the named printer through the
 * spooler, bypassing the page events.
 */
using System;
using System.Drawing.Printing;
using System.Reflection;
using log4net;
using Renrotec.PrintEngine.HTMLReport.Interfaces;

namespace Renrotec.PrintEngine.HTMLReport
{
    public sealed class PrintableDocument : IPrintableDocument
    {
        /// <summary>
        /// Owned by this instance: created in the constructor and disposed by Dispose.
        /// </summary>
        private readonly PrintDocument _printDocument;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region IPrintableDocument Members
        public int ColumnWidth { get; set; }
        public bool SupportsColor { get; set; }
        public bool SupportsInvertedText { get; set; }

        public PrintableDocument()
        {
            _printDocument = new PrintDocument();
            _printDocument.BeginPrint += _printDocument_BeginPrint;
            _printDocument.PrintPage += _printDocument_PrintPage;
            // Defaults to 42 columns; the color and inverted-text flags default to false.
            ColumnWidth = 42;
        }

        public String PrinterName
        {
            // The name is stored on the wrapped document's settings, so it chooses the target both
            // for Print and for SendRawString.
            get { return _printDocument.PrinterSettings.PrinterName; }
            set { _printDocument.PrinterSettings.PrinterName = value; }
        }

        public void Print()
        {
            _printDocument.Print();
        }

        /// <summary>
        /// Failures from RawPrinterHelper are thrown, and nothing here catches them.
        /// </summary>
        public void SendRawString(string input)
        {
            RawPrinterHelper.SendStringToPrinter(PrinterName, input);
        }

        public event PrintEventHandler BeginPrint;

        public event PrintPageEventHandler PrintPage;

        #endregion

        public void Dispose()
        {
            if (_printDocument != null)
            {
                _printDocument.Dispose();                
            }
        }

        public void _printDocument_BeginPrint(Object sender, PrintEventArgs e)
        {
            try
            {
                // Any exception from the handler, including the one raised when no handler is
                // subscribed, is logged and swallowed.
                BeginPrint(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void _printDocument_PrintPage(Object sender, PrintPageEventArgs e) {
            try {
                // Same rule as BeginPrint: a failing page handler is logged, and the print call
                // does not see the exception.
                PrintPage(sender, e);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }
    }
}
