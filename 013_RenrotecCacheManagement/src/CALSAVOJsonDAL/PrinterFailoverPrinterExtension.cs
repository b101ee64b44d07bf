/*
 * Maps printer failover rows either as a flat copy or, for one printer, as entries holding the
 * failover order and the failover printer's name taken from the shared printer cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class PrinterFailoverPrinterExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        public static List<DAL.PrinterFailoverPrinter> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.PrinterFailoverPrinters>
            printerFailoverPrinters)
        {
            var items = printerFailoverPrinters.Select(pfp => new DAL.PrinterFailoverPrinter()
            {
                FailoverOrder = pfp.FailoverOrder,
                FailoverPrinterId = pfp.FailoverPrinterId,
                PrinterFailoverPrinterId = pfp.PrinterFailoverPrinterId,
                PrinterId = pfp.PrinterId
            });
            return items.ToList();
        }

        public static List<DAL.DTO.Configuration.FailoverPrinter> GetItemsByPrinterId(
            this List<MELVAVEL.DTOAdapter.CALSAVOModels.PrinterFailoverPrinters> printerFailoverPrinters, Guid printerId)
        {
            // Entries keep the source list order and are not sorted by FailoverOrder. When the
            // failover printer is disabled or missing, the active lookup returns null and the ?.
            // operator leaves Name null, but the entry is still kept.
            var items = printerFailoverPrinters.Where(pfp => pfp.PrinterId == printerId)
                .Select(pfp => new DAL.DTO.Configuration.FailoverPrinter()
                {
                    FailoverOrder = pfp.FailoverOrder,
                    Name = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(pfp.FailoverPrinterId)?.Name
                });
            return items.ToList();
        }
    }
}
