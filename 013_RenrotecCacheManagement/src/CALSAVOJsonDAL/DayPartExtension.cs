/*
 * Turns cached DayParts models into two different DayPart types. GetAllItems copies the fields as
 * they are, including DOW. GetAllItems2 fills the menu-item DayPart, leaves DOW out, and replaces
 * missing dates with defaults.
 */
using System;
using System.Collections.Generic;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class DayPartExtension
    {
        public static List<DayPart> GetAllItems(this List<DayParts> dayParts)
        {
            return dayParts.Select(dp => new DayPart { DayPartId = dp.DayPartId, DayPartLayerNumber = dp.DayPartLayerNumber, Description = dp.Description, DOW = dp.DOW, EndDate = dp.EndDate, EndTime = dp.EndTime, Name = dp.Name, StartDate = dp.StartDate, StartTime = dp.StartTime }).ToList();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.DayPart> GetAllItems2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.DayParts> dayParts)
        {
            // A missing start or end date becomes DateTime.MinValue, and the start and end times
            // are turned into strings with ToString.
            return dayParts.Select(dp => new Renrotec.DAL.DTO.MenuItems.DayPart { DayPartId = dp.DayPartId, DayPartLayerNumber = dp.DayPartLayerNumber, Description = dp.Description, EndDate = dp.EndDate ?? DateTime.MinValue, EndTime = dp.EndTime.ToString(), Name = dp.Name, StartDate = dp.StartDate ?? DateTime.MinValue, StartTime = dp.StartTime.ToString() }).ToList();
        }
    }
}
