/*
 * Maps cached PrinterFailoverPrinters rows to PrinterFailoverPrinter objects, one per element;
 * each pairs a printer with a failover printer and its FailoverOrder.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class FailoverPrintersToPrinterExtension
    {
        public static List<PrinterFailoverPrinter> GetAllItems(this List<PrinterFailoverPrinters> printerFailoverPrinters)
        {
            // Rows keep their input order; nothing here sorts them by FailoverOrder.
            return printerFailoverPrinters.Select(pfp => new PrinterFailoverPrinter()
            {
                PrinterFailoverPrinterId = pfp.PrinterFailoverPrinterId,
                FailoverPrinterId = pfp.FailoverPrinterId,
                FailoverOrder = pfp.FailoverOrder,
                PrinterId = pfp.PrinterId
            }).ToList();
        }
    }
}
