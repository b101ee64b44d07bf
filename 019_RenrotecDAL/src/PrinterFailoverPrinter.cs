/*
 * Entity that pairs two Printer rows, PrinterId and FailoverPrinterId, both required, with an
 * integer FailoverOrder on each pairing.
 */
using System;

namespace Renrotec.DAL
{
    public partial class PrinterFailoverPrinter
    {
        public System.Guid PrinterFailoverPrinterId { get; set; }
        public System.Guid PrinterId { get; set; }
        public System.Guid FailoverPrinterId { get; set; }
        public int FailoverOrder { get; set; }
        public virtual Printer Printer { get; set; }

        public virtual Printer FailoverPrinter { get; set; }
    }
}
