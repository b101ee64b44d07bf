/*
 * Event data for a print failover: title, message and final status are fixed at construction,
 * while printer names and success flag stay settable.
 */
using System;
using CyvoFen.Core.Localization;

namespace CyvoFen.OrderEntry.PrinterManagement
{
    public class PrinterFailoverEventArgs : EventArgs
    {
        public PrinterFailoverEventArgs(string title, string message, PrintStatus finalStatus)
        {
            Title = title;
            // Replace is single pass, so "Offline.." becomes "Offline." but "..." becomes ".."; a
            // null message throws.
            Message = message.Replace("..", ".");

            FinalStatus = finalStatus;
        }

        public string IntendedPrinter { get; set; }

        public string PrintedToPrinter { get; set;  }
        public bool PrintSuccessful { get; set; }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public PrintStatus FinalStatus { get; private set; }

        
    }
}
