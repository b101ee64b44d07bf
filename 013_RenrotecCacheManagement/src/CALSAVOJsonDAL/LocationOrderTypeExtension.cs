/*
 * Converts cached location-to-order-type link records into DAL link objects and into a list of
 * order-type enum values for one location. GetItemsByLocationId builds on GetItemsByLocationId2,
 * which attaches the cached order type to each link, and then parses each attached order type's
 * EnumName into the enum. The OrderType alias names the DTO enum, while LocationOrderType names
 * the DAL entity.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO;
using LocationOrderType = Renrotec.DAL.LocationOrderType;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class LocationOrderTypeExtension
    {
        /// <summary>
        /// Read from CacheManager.Instance when the class is initialized; GetItemsByLocationId2
        /// uses it to resolve order types.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Copies ids only for every link, without resolving the order type.
        /// </summary>
        public static List<Renrotec.DAL.LocationOrderType> GetAllItems(this List<LocationOrderTypes> locationOrderTypes)
        {
            return locationOrderTypes.Select(lot => new Renrotec.DAL.LocationOrderType()
                                                    {
                                                        LocationId = lot.LocationId,
                                                        LocationOrderTypeId = lot.LocationOrderTypeId,
                                                        OrderTypeId = lot.OrderTypeId
                                                    }).ToList();
        }

        /// <summary>
        /// Filters links to one location and fills OrderType by looking up each link's OrderTypeId
        /// in the cached order types, once per link.
        /// </summary>
        public static List<LocationOrderType> GetItemsByLocationId2(this List<LocationOrderTypes> locationOrderTypes, Guid locationId)
        {
            return locationOrderTypes.Where(lot => lot.LocationId == locationId)
                                     .Select(lot => new Renrotec.DAL.LocationOrderType()
                                                    {
                                                        LocationId = lot.LocationId,
                                                        LocationOrderTypeId = lot.LocationOrderTypeId,
                                                        OrderTypeId = lot.OrderTypeId,
                                                        OrderType =
                                                            _cacheManager.CALSAVOJson.CacheData.OrderTypes.GetItemByOrderTypeId(
                                                                lot.OrderTypeId)
                                                    })
                                     .ToList();
        }

        /// <summary>
        /// The return type is a list of OrderType enum values, not entities, so a caller gets only
        /// the parsed kinds of order allowed at the location.
        /// </summary>
        public static List<Renrotec.DAL.DTO.OrderType> GetItemsByLocationId(this List<LocationOrderTypes> locationOrderTypes,
                                                                  Guid locationId)
        {
            var orderTypes = new List<Renrotec.DAL.DTO.OrderType>();
            // Resolving the links first gives each one an OrderType object whose EnumName is then
            // parsed below.
            var locationOrderTypes2 = locationOrderTypes.GetItemsByLocationId2(locationId);

            foreach (var locOrdType in locationOrderTypes2)
            {
                OrderType locOrdTypEnum;
                // Parsing ignores letter case, so a name that differs from a member only in case
                // still matches. A name that matches no member is skipped without error, so the
                // result can be shorter than the link list; it keeps the link order, and two links
                // with the same name add the value twice.
                if (Enum.TryParse<OrderType>(locOrdType.OrderType.EnumName, true, out locOrdTypEnum))
                {
                    orderTypes.Add(locOrdTypEnum);
                }
            }

            return orderTypes;
        }
    }
}
