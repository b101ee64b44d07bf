/*
 * Maps cached printer records into three shapes: a flat data-layer copy, a single printer by id,
 * and configuration printers limited to those not disabled. GetActivePrinters builds the richest
 * shape by calling the failover and printer model extensions, which call back into this collection
 * through the shared cache. As a result, each printer costs several scans of the printer list.
 * GetActivePrinterByPrinterId returns a lighter shape and is the lookup that the drawer and
 * failover code use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class PrinterExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Copies every printer, disabled ones included. A null DuplicateReceiptPrinterId becomes
        /// Guid.Empty.
        /// </summary>
        public static List<DAL.Printer> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Printers> printers)
        {
            var items = printers.Select(p => new DAL.Printer()
            {
                Description = p.Description,
                DuplicateReceiptPrinterId = p.DuplicateReceiptPrinterId == null ? Guid.Empty : (Guid)p.DuplicateReceiptPrinterId,
                Disabled = p.Disabled,
                GroupBySeatNumber = p.GroupBySeatNumber,
                DualCashDrawer= p.DualCashDrawer,
                HasCashRegister = p.HasCashRegister,
                Name = p.Name,
                PrinterId = p.PrinterId,
                PrinterModelId = p.PrinterModelId,
                CompulsoryCashDrawer = p.CompulsoryCashDrawer
            });
            return items.ToList();
        }

        public static DAL.Printer GetItemByPrinterId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Printers> printers,
            Guid printerId)
        {
            // Ignores the Disabled flag, so a disabled printer is still returned. With no match,
            // FirstOrDefault yields null, and with duplicate ids the first in list order wins.
            var item = printers.Where(p => p.PrinterId == printerId)
                .Select(p => new DAL.Printer()
                {
                    Description = p.Description,
                    DuplicateReceiptPrinterId = p.DuplicateReceiptPrinterId == null ? Guid.Empty : (Guid)p.DuplicateReceiptPrinterId,
                    Disabled = p.Disabled,
                    GroupBySeatNumber = p.GroupBySeatNumber,
                    DualCashDrawer = p.DualCashDrawer,
                    HasCashRegister = p.HasCashRegister,
                    Name = p.Name,
                    PrinterId = p.PrinterId,
                    PrinterModelId = p.PrinterModelId,
                    CompulsoryCashDrawer = p.CompulsoryCashDrawer
                });

            return item.FirstOrDefault();
        }

        public static List<DAL.DTO.Configuration.Printer> GetActivePrinters(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Printers> printers)
        {
            // For each enabled printer, FailoverPrinters holds its failover rows with resolved
            // names. PrinterModel comes from the model lookup, which resolves this printer again
            // by id before matching its model.
            var items = printers.Where(p => p.Disabled == false)
                .Select(p => new DAL.DTO.Configuration.Printer()
                {
                    PrinterId = p.PrinterId,
                    Name = p.Name,
                    Description = p.Description,
                    DuplicateReceiptPrinterId = p.DuplicateReceiptPrinterId == null ? Guid.Empty : (Guid)p.DuplicateReceiptPrinterId,
                    Disabled = p.Disabled,
                    HasCashRegister = p.HasCashRegister,
                    GroupBySeatNumber = p.GroupBySeatNumber,
                    DualCashDrawer = p.DualCashDrawer,
                    FailoverPrinters = _cacheManager.CALSAVOJson.CacheData.PrinterFailoverPrinters.GetItemsByPrinterId(p.PrinterId),
                    PrinterModel = _cacheManager.CALSAVOJson.CacheData.PrinterModels.GetItemByPrinterId(p.PrinterId),
                    CompulsoryCashDrawer = p.CompulsoryCashDrawer
                });

            return items.ToList();
        }


        public static DAL.DTO.Configuration.Printer GetActivePrinterByPrinterId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Printers> printers,
            Guid printerId)
        {
            // Requires both an enabled printer and a matching id, and returns null when the
            // printer is missing or disabled. FailoverPrinters and PrinterModel stay unset, so
            // callers get a printer without those nested values.
            var items = printers.Where(p => p.Disabled == false && p.PrinterId == printerId)
                    .Select(p => new DAL.DTO.Configuration.Printer()
                    {
                        PrinterId = p.PrinterId,
                        Name = p.Name,
                        Description = p.Description,
                        DuplicateReceiptPrinterId = p.DuplicateReceiptPrinterId == null ? Guid.Empty : (Guid)p.DuplicateReceiptPrinterId,
                        Disabled = p.Disabled,
                        HasCashRegister = p.HasCashRegister,
                        GroupBySeatNumber = p.GroupBySeatNumber,
                        DualCashDrawer = p.DualCashDrawer,
                        CompulsoryCashDrawer = p.CompulsoryCashDrawer
                    });

            return items.FirstOrDefault();
        }
    }
}
