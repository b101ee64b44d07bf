/*
 * Copies cached drawer records into two output shapes: a flat list of every drawer, and a list of
 * only the active drawers, each with its printer resolved from the printer collection of the same
 * shared cache data. Both methods build their result eagerly with ToList, so any cache lookups run
 * once per drawer at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class DrawerExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<DAL.Drawer> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Drawers> drawers)
        {
            var items = drawers.Select(d => new DAL.Drawer()
            {
                DrawerName = d.DrawerName,
                DrawerNumber = d.DrawerNumber,
                IsActive = d.IsActive,
                DrawerId = d.DrawerId,
                PrinterId = d.PrinterId
            });
            return items.ToList();
        }

        public static List<DAL.DTO.Configuration.Drawer> GetActiveDrawers(
            this List<MELVAVEL.DTOAdapter.CALSAVOModels.Drawers> drawers)
        {
            // A null PrinterId is looked up as Guid.Empty. The attached Printer is null when no
            // enabled printer has that id, because the lookup ends in FirstOrDefault.
            var items = drawers.Where(pd=>pd.IsActive)
                .Select(pd => new DAL.DTO.Configuration.Drawer()
                {
                    PrinterId = pd.PrinterId,
                    DrawerId = pd.DrawerId,
                    IsActive = pd.IsActive,
                    DrawerNumber = pd.DrawerNumber,
                    DrawerName = pd.DrawerName,
                    Printer = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(pd.PrinterId == null ? Guid.Empty : (Guid)pd.PrinterId)
                });
            return items.ToList();
        }
    }
}
