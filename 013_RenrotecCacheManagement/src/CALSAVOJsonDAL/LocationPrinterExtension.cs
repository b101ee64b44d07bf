/*
 * Maps cached location-printer link records into DAL or configuration objects. The flat form
 * copies ids and preference order; the location-filtered form fills printer details by looking
 * each printer up in the shared cache manager's printer list.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class LocationPrinterExtension
    {
        /// <summary>
        /// Read from CacheManager.Instance when the class is initialized; only GetItemsByLocationId
        /// uses it.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// One DAL object per link, in cached order, including PreferenceOrder and PrinterId, with
        /// no printer lookup.
        /// </summary>
        public static List<Renrotec.DAL.LocationPrinter> GetAllItems(this List<LocationPrinters> locationPrinters)
        {
            return locationPrinters.Select(lp => new Renrotec.DAL.LocationPrinter()
                                                 {
                                                     LocationId = lp.LocationId,
                                                     LocationPrinterId = lp.LocationPrinterId,
                                                     PreferenceOrder = lp.PreferenceOrder,
                                                     PrinterId = lp.PrinterId
                                                 }).ToList();
        }

        /// <summary>
        /// Each printer field is read through its own call to the printer lookup, so that lookup
        /// runs three times per matching link. PreferenceOrder and PrinterId are not copied into
        /// the DTO, and the result keeps the cached list order rather than being sorted by
        /// preference.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Configuration.LocationPrinter> GetItemsByLocationId(this List<LocationPrinters> locationPrinters, Guid locationId)
        {
            return locationPrinters.Where(lp => lp.LocationId == locationId).Select(lp => new Renrotec.DAL.DTO.Configuration.LocationPrinter()
                                                                     {
                                                                         LocationPrinterId = lp.LocationPrinterId,
                                                                         LocationId = lp.LocationId,
                                                                         PrinterName = _cacheManager.CALSAVOJson.CacheData.Printers.GetItemByPrinterId(lp.PrinterId).Name,
                                                                         Disabled = _cacheManager.CALSAVOJson.CacheData.Printers.GetItemByPrinterId(lp.PrinterId).Disabled,
                                                                         PrinterModelId = _cacheManager.CALSAVOJson.CacheData.Printers.GetItemByPrinterId(lp.PrinterId).PrinterModelId
                                                                     }).ToList();
        }
    }
}
