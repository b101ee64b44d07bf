/*
 * Turns the cached AreaDayPartMenus source records into AreaDayPartMenu objects by copying the
 * five id and display-order fields one to one. One method converts the whole list. The other first
 * keeps only the rows whose menu and area both match. Each call builds new objects, so changing a
 * result does not change the source records.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class AreaDayPartMenuExtension
    {
        public static List<AreaDayPartMenu> GetAllItems(this List<CALSAVOModels.AreaDayPartMenus> areaDayPartMenus)
        {
            return (from adpm in areaDayPartMenus
                select new AreaDayPartMenu
                {
                    AreaDayPartMenuId = adpm.AreaDayPartMenuId,
                    AreaId = adpm.AreaId,
                    DayPartId = adpm.DayPartId,
                    MenuDisplayOrder = adpm.MenuDisplayOrder,
                    MenuId = adpm.MenuId
                }).ToList();
        }

        /// <summary>
        /// Both ids must match, so a row that matches only the menu or only the area is dropped.
        /// Rows stay in source order, and no match gives an empty list rather than null.
        /// </summary>
        public static List<AreaDayPartMenu> GetAllItemsByDayMenuIdAndAreaId(
            this List<CALSAVOModels.AreaDayPartMenus> areaDayPartMenus, System.Guid menuId, System.Guid areaId)
        {
            return (from adpm in areaDayPartMenus
                where adpm.MenuId == menuId && adpm.AreaId == areaId
                select new AreaDayPartMenu
                {
                    AreaDayPartMenuId = adpm.AreaDayPartMenuId,
                    AreaId = adpm.AreaId,
                    DayPartId = adpm.DayPartId,
                    MenuDisplayOrder = adpm.MenuDisplayOrder,
                    MenuId = adpm.MenuId
                }).ToList();
        }
    }
}
