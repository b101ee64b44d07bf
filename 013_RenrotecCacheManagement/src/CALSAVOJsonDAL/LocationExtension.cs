/*
 * Maps cached location records into either the older DAL Location entity or the configuration
 * Location DTO. The DTO builders enrich each location from other cached collections reached
 * through the shared cache manager: area name and external code, allowed order types, default
 * order type and printers. Area-filtered and single-location lookups narrow the list with Where
 * before mapping, and several of them also drop inactive locations, so the same id can be found by
 * one method and not by another. The source flag TrainingOnly becomes IsTraining in the DTO.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using Locations = MELVAVEL.DTOAdapter.CALSAVOModels.Locations;
    public static class LocationExtension
    {
        /// <summary>
        /// Read from CacheManager.Instance when the class is initialized; all the area, order-type
        /// and printer lookups below go through it.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Plain field copy of every location, active or not, with no cache lookups, so it is the
        /// only builder here that fills Available and DefaultOperationModeId.
        /// </summary>
        public static List<Renrotec.DAL.Location> GetAllItems(this List<Locations> locations)
        {
            return locations.Select(l => new Renrotec.DAL.Location()
                                         {
                                             AreaId = l.AreaId,
                                             Available = l.Available,
                                             DefaultOperationModeId = l.DefaultOperationModeId,
                                             DefaultOrderTypeId = l.DefaultOrderTypeId,
                                             Description = l.Description,
                                             ExternalCode = l.ExternalCode,
                                             IsActive = l.IsActive,
                                             IsCashPreAuthorizationRequired = l.IsCashPreAuthorizationRequired,
                                             IsPreAuthorizationRequired = l.IsPreAuthorizationRequired,
                                             LocationId = l.LocationId,
                                             Name = l.Name,
                                             OutputType = l.OutputType,
                                             PrintAfterPay = l.PrintAfterPay,
                                             PrintAfterSend = l.PrintAfterSend,
                                             TableNumber = l.TableNumber,
                                             TrainingOnly = l.TrainingOnly
                                         }).ToList();
        }

        
        /// <summary>
        /// Builds the full configuration DTO for every location, including inactive ones. The area
        /// lookup runs twice per location, once for Name and once for ExternalCode; the
        /// null-conditional access means a location whose area is not found gets null in both
        /// fields instead of throwing.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Configuration.Location> GetAllItems2(this List<Locations> locations)
        {
            // A null DefaultOrderTypeId is passed on as Guid.Empty, so the order-type lookup
            // always receives a value and the outcome for a missing default is whatever
            // GetItemByOrderTypeId2 returns for the empty Guid. AllowedOrderTypes and
            // LocationPrinters each trigger one more filtered pass over their cached lists per
            // location.
            return locations.Select(l => new Renrotec.DAL.DTO.Configuration.Location()
            {
                LocationId = l.LocationId,
                Name = l.Name,
                Description = l.Description,
                TableNumber = l.TableNumber,
                AreaId = l.AreaId,
                IsCashPreAuthorizationRequired = l.IsCashPreAuthorizationRequired,
                PrintAfterPay = l.PrintAfterPay,
                PrintAfterSend = l.PrintAfterSend,
                IsPreAuthorizationRequired = l.IsPreAuthorizationRequired,
                IsActive = l.IsActive,
                ExternalCode = l.ExternalCode,
                IsTraining = l.TrainingOnly,
                AreaName = _cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId(l.AreaId)?.Name,
                AreaExternalCode = _cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId(l.AreaId)?.ExternalCode,
                OutputType = l.OutputType,
                AllowedOrderTypes = _cacheManager.CALSAVOJson.CacheData.LocationOrderTypes.GetItemsByLocationId(
                    l.LocationId),
                DefaultOrderType = _cacheManager.CALSAVOJson.CacheData.OrderTypes.GetItemByOrderTypeId2(l.DefaultOrderTypeId ?? Guid.Empty),
                LocationPrinters = _cacheManager.CALSAVOJson.CacheData.LocationPrinters.GetItemsByLocationId(l.LocationId)
            }).ToList();        
        }

        /// <summary>
        /// Returns active locations in one area, in cached list order; unlike GetAllItems2 it
        /// leaves AreaName, AreaExternalCode, AllowedOrderTypes, DefaultOrderType and
        /// LocationPrinters unset, so no other cache collection is read.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Configuration.Location> GetItemsByAreaId(this List<Locations> locations, Guid areaId)
        {
            return locations.Where(l => l.AreaId == areaId && l.IsActive)
                            .Select(l => new Renrotec.DAL.DTO.Configuration.Location()
                                         {
                                             LocationId = l.LocationId,
                                             Name = l.Name,
                                             Description = l.Description,
                                             TableNumber = l.TableNumber,
                                             AreaId = l.AreaId,
                                             IsCashPreAuthorizationRequired = l.IsCashPreAuthorizationRequired,
                                             PrintAfterPay = l.PrintAfterPay,
                                             PrintAfterSend = l.PrintAfterSend,
                                             IsPreAuthorizationRequired = l.IsPreAuthorizationRequired,
                                             IsActive = l.IsActive,
                                             ExternalCode = l.ExternalCode,
                                             IsTraining = l.TrainingOnly,
                                             OutputType = l.OutputType
                                         }).ToList();
        }

        /// <summary>
        /// Same area and IsActive filter as GetItemsByAreaId, but each result carries only
        /// LocationId.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Configuration.LocationShort> GetItemsByAreaIdShort(
            this List<Locations> locations, Guid areaId)
        {
            return locations.Where(l => l.AreaId == areaId && l.IsActive)
                            .Select(l => new Renrotec.DAL.DTO.Configuration.LocationShort()
                            {
                                LocationId = l.LocationId,
                            }).ToList();
        }

        /// <summary>
        /// Does not test IsActive, so an inactive location is still returned; with no match the
        /// result is null, and with repeated ids the earliest in list order wins. The area,
        /// order-type and printer lookups run only for the record actually returned, because Select
        /// is lazy and FirstOrDefault stops after the first element.
        /// </summary>
        public static Renrotec.DAL.DTO.Configuration.Location GetItemByLocationId(this List<Locations> locations,
                                                                              Guid locationId)
        {
            return locations.Where(l => l.LocationId == locationId)
                            .Select(l => new Renrotec.DAL.DTO.Configuration.Location()
                                         {
                                             LocationId = l.LocationId,
                                             Name = l.Name,
                                             Description = l.Description,
                                             TableNumber = l.TableNumber,
                                             AreaId = l.AreaId,
                                             IsCashPreAuthorizationRequired = l.IsCashPreAuthorizationRequired,
                                             PrintAfterPay = l.PrintAfterPay,
                                             PrintAfterSend = l.PrintAfterSend,
                                             IsPreAuthorizationRequired = l.IsPreAuthorizationRequired,
                                             IsActive = l.IsActive,
                                             ExternalCode = l.ExternalCode,
                                             IsTraining = l.TrainingOnly,
                                             AreaName = _cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId(l.AreaId)?.Name,
                                             AreaExternalCode = _cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId(l.AreaId)?.ExternalCode,
                                             OutputType = l.OutputType,
                                             AllowedOrderTypes = _cacheManager.CALSAVOJson.CacheData.LocationOrderTypes.GetItemsByLocationId(
                    l.LocationId),
                                             DefaultOrderType = _cacheManager.CALSAVOJson.CacheData.OrderTypes.GetItemByOrderTypeId2(l.DefaultOrderTypeId ?? Guid.Empty),
                                             LocationPrinters = _cacheManager.CALSAVOJson.CacheData.LocationPrinters.GetItemsByLocationId(l.LocationId)
                                         }).FirstOrDefault();
        }

        /// <summary>
        /// Returns the older DAL Location with Area filled by the area lookup that also brings the
        /// kitchen display mode. Unlike GetItemByLocationId it returns null for an inactive
        /// location, and it leaves Available, DefaultOperationModeId, DefaultOrderTypeId and
        /// TrainingOnly at their defaults.
        /// </summary>
        public static Renrotec.DAL.Location GetItemWithAreaByLocationId(this List<Locations> locations, Guid locationId)
        {
            return locations.Where(l => l.LocationId == locationId && l.IsActive)
                            .Select(l => new Renrotec.DAL.Location()
                            {
                                LocationId = l.LocationId,
                                Name = l.Name,
                                Description = l.Description,
                                TableNumber = l.TableNumber,
                                AreaId = l.AreaId,
                                IsCashPreAuthorizationRequired = l.IsCashPreAuthorizationRequired,
                                PrintAfterPay = l.PrintAfterPay,
                                PrintAfterSend = l.PrintAfterSend,
                                IsPreAuthorizationRequired = l.IsPreAuthorizationRequired,
                                IsActive = l.IsActive,
                                ExternalCode = l.ExternalCode,
                                OutputType = l.OutputType,
                                Area =
                                    _cacheManager.CALSAVOJson.CacheData.Areas.GetItemWithKitchenDispalyModeByAreaId(l.AreaId)
                            })
                            .FirstOrDefault();
        }


    }
}
