/*
 * Maps printer model records as a flat copy, or finds the model of one printer. It does this by
 * first resolving that printer through the shared cache and then matching the printer's
 * PrinterModelId against the model list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class PrinterModelExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        public static List<DAL.PrinterModel> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.PrinterModels> printerModels)
        {
            var items = printerModels.Select(pm => new DAL.PrinterModel()
            {
                Description = pm.Description,
                EscapeSequence = pm.EscapeSequence,
                EscapeSequence2 = pm.EscapeSequence2,
                Manufacturer = pm.Manufacturer,
                Name = pm.Name,
                PrinterModelId = pm.PrinterModelId
            });
            return items.ToList();
        }

        public static DAL.DTO.Configuration.PrinterModel GetItemByPrinterId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.PrinterModels> printerModels, Guid printerId)
        {
            // Default result when the printer id is unknown: an empty, non-null model. If the
            // printer exists but no model has its PrinterModelId, the FirstOrDefault below
            // replaces this with null, so callers can receive either outcome.
            var item = new DAL.DTO.Configuration.PrinterModel();
            // Uses the lookup that ignores Disabled, so the model of a disabled printer still
            // resolves.
            var printer = _cacheManager.CALSAVOJson.CacheData.Printers.GetItemByPrinterId(printerId);
            if (printer != null)
            {
                item = printerModels.Where(pm => pm.PrinterModelId == printer.PrinterModelId)
                    .Select(pm => new DAL.DTO.Configuration.PrinterModel()
                    {
                        Description = pm.Description,
                        EscapeSequence = pm.EscapeSequence,
                        EscapeSequence2 = pm.EscapeSequence2,
                        Manufacturer = pm.Manufacturer,
                        Name = pm.Name,
                        PrinterModelId = pm.PrinterModelId
                    }).FirstOrDefault();
            }
            return item;
        }
    }
}
