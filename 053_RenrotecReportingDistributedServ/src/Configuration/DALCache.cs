/*
 * Gives the reporting service one static place to turn ids into names, lists and groupings drawn
 * from DALHelper.Instance. It covers areas, locations, jobs, users, payments, taxes, menu, sales
 * and component categories, adjustment reasons and day parts. Most properties simply forward to
 * DALHelper.Instance on every access, so callers see whatever it holds at that moment. The derived
 * maps are rebuilt on each call and not stored: the adjustment-reason groupings and the menu-item
 * groupings. Every adjustment-reason method reads the private AdjustmentReasons property, which
 * regroups the cached reasons under _adjustmentLock on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using log4net;
using BiDtoSales = CyvoFen.Reporting.BI.DTO.Sales;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using AdjustmentReason = Renrotec.DAL.AdjustmentReason;

namespace Renrotec.Reporting.DistributedServices.ServiceHost.Configuration
{
    internal static class DALCache
    {
        public const string UNKNOWN = "UNKNOWN";
        /// <summary>
        /// Used when a reason id is not found, so the returned text is "UNKNOWN ID:" followed by
        /// the id's Guid string.
        /// </summary>
        public const string UNKNOWN_FORMAT = UNKNOWN + " ID:{0}";
        public const string UNKNOWN_ITEM = UNKNOWN + " ITEM";
        /// <summary>
        /// Searches only the list for the given type. Any type value other than the five keys
        /// seeded in AdjustmentReasons makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public static string GetAdjustmentReasonDescriptionByReasonId(AdjustmentType type, Guid adjustmentReasonId)
        {
            var adjustmentReason = AdjustmentReasons[type].FirstOrDefault(ar => ar.AdjustmentReasonID == adjustmentReasonId);
            return adjustmentReason != null ? adjustmentReason.Description : string.Format(UNKNOWN_FORMAT, adjustmentReasonId);
        }

        /// <summary>
        /// Returns a new list on each call, which is empty when no reason rows belong to the void
        /// type.
        /// </summary>
        public static List<Guid> VoidAdjustmentReasonIds()
        {
            var adjustmentReasonIds = new List<Guid>();
            var voidAdjustmentReasonIds = AdjustmentReasons[AdjustmentType.VoidReason].Select(adj => adj.AdjustmentReasonID);
            adjustmentReasonIds.AddRange(voidAdjustmentReasonIds);
            return (adjustmentReasonIds);
        }

        public static List<Guid> TaxExemptAdjustmentReasonIds()
        {
            var adjustmentReasonIds = new List<Guid>();
            var taxExemptAdjustmentReasonIds = AdjustmentReasons[AdjustmentType.TaxExempt].Select(adj => adj.AdjustmentReasonID);
            adjustmentReasonIds.AddRange(taxExemptAdjustmentReasonIds);
            return adjustmentReasonIds;
        }

        /// <summary>
        /// Each DAL AdjustmentType key is cast to the BI enum by its numeric value. The cast does
        /// no checking, so matching members of the two enums must share values. The result always
        /// holds the same five keys as AdjustmentReasons, each with a possibly empty list.
        /// </summary>
        public static Dictionary<BiDtoSales.Adjustments.AdjustmentType, List<Guid>> AdjustmentReasonIdsByAdjustmentType()
        {
            var adjustmentReasonsById = new Dictionary<BiDtoSales.Adjustments.AdjustmentType, List<Guid>>();
            
            // Each read of AdjustmentReasons builds a fresh grouping, so this loop builds it once
            // for Keys and again for each type read inside it.
            foreach (var type in AdjustmentReasons.Keys)
            {
                adjustmentReasonsById.Add((BiDtoSales.Adjustments.AdjustmentType)type, new List<Guid>());
                foreach (var reason in AdjustmentReasons[type])
                {
                    adjustmentReasonsById[(BiDtoSales.Adjustments.AdjustmentType)type].Add(reason.AdjustmentReasonID);
                }
            }
            return adjustmentReasonsById;
        }

        /// <summary>
        /// Returns the type of the first list that contains the id and stops searching there. An id
        /// found in no list falls back to Adjustment, so an unknown id cannot be told apart from a
        /// genuine Adjustment reason.
        /// </summary>
        public static AdjustmentType GetAdjustmentTypeByReasonId(Guid adjustmentReasonId)
        {

            var adjustmentType = AdjustmentType.Adjustment;
            foreach (var adjustmentReasonTypeList in AdjustmentReasons.Keys)
            {
                var adjustmentReason = AdjustmentReasons[adjustmentReasonTypeList].FirstOrDefault(a => a.AdjustmentReasonID == adjustmentReasonId);
                if (adjustmentReason != null)
                {
                    adjustmentType = adjustmentReasonTypeList;
                    break;
                }
            }
            return adjustmentType;
        }

        /// <summary>
        /// Rebuilt on every get rather than cached. All five types are seeded with empty lists
        /// first, so indexing any of them never throws even when the cache has no matching type
        /// row. Each cached type row is matched to an enum member by comparing lowercased names; a
        /// row whose EnumName matches none of the five is ignored. The lock serialises the build,
        /// but each caller gets its own dictionary.
        /// </summary>
        private static Dictionary<AdjustmentType, List<AdjustmentReason>> AdjustmentReasons
        {
            get
            {
                var adjustmentReasonsByType = new Dictionary<AdjustmentType, List<AdjustmentReason>>();
                lock (_adjustmentLock)
                {
                    adjustmentReasonsByType = new Dictionary<AdjustmentType, List<AdjustmentReason>>
                    {
                        {AdjustmentType.VoidReason, new List<AdjustmentReason>()},
                        {AdjustmentType.Adjustment, new List<AdjustmentReason>()},
                        {AdjustmentType.Discount, new List<AdjustmentReason>()},
                        {AdjustmentType.PriceOverride, new List<AdjustmentReason>()},
                        {AdjustmentType.TaxExempt, new List<AdjustmentReason>()}
                    };
                    var adjustmentTypes = DALHelper.Instance.CacheDictionary.AdjustmentType.Cache;
                    foreach (var adjustment in adjustmentTypes)
                    {
                        // Each type row scans the whole reason cache, filtering by
                        // AdjustmentTypeID, so a reason lands under the type its row points to.
                        // For example, a row with EnumName "TAXEXEMPT" lowercases to "taxexempt",
                        // which equals TaxExempt.ToString() lowercased, so its reasons go under
                        // TaxExempt. EnumName must be non-null for ToLower to succeed.
                        var adjustmentReasons = DALHelper.Instance.CacheDictionary.AdjustmentReason.Cache.Where(adj => adj.AdjustmentTypeID == adjustment.AdjustmentTypeID).ToList();
                        if (adjustment.EnumName.ToLower() == AdjustmentType.VoidReason.ToString().ToLower())
                        {
                            adjustmentReasonsByType[AdjustmentType.VoidReason].AddRange(adjustmentReasons.ToArray());
                        }
                        if (adjustment.EnumName.ToLower() == AdjustmentType.Adjustment.ToString().ToLower())
                        {
                            adjustmentReasonsByType[AdjustmentType.Adjustment].AddRange(adjustmentReasons.ToArray());
                        }
                        if (adjustment.EnumName.ToLower() == AdjustmentType.Discount.ToString().ToLower())
                        {
                            adjustmentReasonsByType[AdjustmentType.Discount].AddRange(adjustmentReasons.ToArray());
                        }
                        if (adjustment.EnumName.ToLower() == AdjustmentType.PriceOverride.ToString().ToLower())
                        {
                            adjustmentReasonsByType[AdjustmentType.PriceOverride].AddRange(adjustmentReasons.ToArray());
                        }
                        if (adjustment.EnumName.ToLower() == AdjustmentType.TaxExempt.ToString().ToLower())
                        {
                            adjustmentReasonsByType[AdjustmentType.TaxExempt].AddRange(adjustmentReasons.ToArray());
                        }
                    }
                }
                return adjustmentReasonsByType;
            }
        }

        public static Dictionary<Guid, string> AdjustmentReasonDescriptionsByAdjustmentReasonId
        {
            get
            {
                return DALHelper.Instance.AdjustmentReasonDescriptionsByAdjustmentReasonId;
            }
        }

        public static Dictionary<Guid, string> AdjustmentTypeNameByAdjustmentReasonId
        {
            get
            {
                return DALHelper.Instance.AdjustmentTypeNameByAdjustmentReasonId;
            }
        }

        /// <summary>
        /// Returns null when no location has the id.
        /// </summary>
        public static Location GetLocationById(Guid locationId)
        {
            return Locations.Where(l => l.LocationId == locationId).FirstOrDefault();
        }

        /// <summary>
        /// Fetched again through DALHelper on each access; nothing is kept in this class.
        /// </summary>
        private static List<Location> Locations
        {
            get { return DALHelper.Instance.GetListOfLocationsOrderByName(); }
        }

        public static Dictionary<Guid, List<Guid>> LocationIdsByAreaId
        {
            get
            {
                return DALHelper.Instance.GetLocationIdsByAreaId();
            }
        }

        public static Dictionary<Guid, string> LocationNamesById
        {
            get
            {
                return DALHelper.Instance.LocationNamesById;                
            }
        }

        /// <summary>
        /// Falls back to the UNKNOWN text rather than null when the id matches no area.
        /// </summary>
        public static string GetAreaNameById(Guid areaId)
        {
            var area = Areas.FirstOrDefault(a => a.AreaId == areaId);
            if (area != null) return area.Name;
            return UNKNOWN;
        }

        /// <summary>
        /// Unlike GetLocationById, First throws InvalidOperationException when no location matches.
        /// The matched location must also have its Area loaded, or reading Name fails.
        /// </summary>
        public static string GetAreaNameByLocationId(Guid locationId)
        {
            return Locations.Where(o => o.LocationId == locationId).First().Area.Name;
        }

        /// <summary>
        /// Throws InvalidOperationException for an unknown location id, since First is used.
        /// </summary>
        public static Guid GetAreaIdByLocationId(Guid locationId)
        {
            return Locations.Where(o => o.LocationId == locationId).First().AreaId;
        }

        private static List<Area> Areas
        {
            get { return DALHelper.Instance.GetListOfAreasOrderByName().ToList(); }
        }

        public static Dictionary<Guid, string> AreaNamesByLocationId
        {
            get
            {
                return DALHelper.Instance.AreaNamesByLocationId;
            }
        }

        public static Dictionary<Guid, string> AreaNamesByAreaId
        {
            get
            {
                return DALHelper.Instance.AreaNamesByAreaId;
            }
        }

        /// <summary>
        /// Only the clock part of StartTime and EndTime counts: subtracting each value's own Date
        /// leaves the time since midnight. A match needs the start to be inclusive and the end
        /// exclusive, so a window that crosses midnight, such as 22:00 to 02:00, can never match.
        /// Candidates are sorted by ascending layer number and the loop keeps overwriting, so the
        /// highest-numbered layer that passes the date and weekday test wins. For example, at 12:30
        /// on a Monday, layer 1 from 11:00 to 14:00 and layer 2 from 12:00 to 13:00 both qualify,
        /// and layer 2's id is returned. Returns Guid.Empty when nothing qualifies.
        /// </summary>
        public static Guid GetDayPartId(DateTime datetime)
        {
            var dayPartId = Guid.Empty;
            var resultsList = DayParts.Where(t => datetime.TimeOfDay >= (t.StartTime - t.StartTime.Date) &&
                                                    datetime.TimeOfDay < (t.EndTime - t.EndTime.Date)).OrderBy(l => l.DayPartLayerNumber).ToList();
            if (resultsList != null)
            {
                foreach (var result in resultsList)
                {
                    // Both ends of the date range are inclusive and are compared against the
                    // calendar date of the given time.
                    var isInSatisfactoryDateRange = (datetime.Date >= result.StartDate && datetime.Date <= result.EndDate &&
                                                     IsMatchingDay(result.DOW, datetime));
                    if (isInSatisfactoryDateRange)
                    {
                        dayPartId = result.DayPartId;
                    }
                }
            }
            return dayPartId;
        }

        internal static DayPart GetDayPartById(Guid daypartid)
        {
            return DayParts.Where(d => d.DayPartId == daypartid).FirstOrDefault();
        }

        private static List<DayPart> DayParts
        {
            get { return DALHelper.Instance.GetListOfDayPartsOrderByName().ToList(); }
        }

        /// <summary>
        /// One bit per weekday, with Sunday as the lowest bit. A stored DOW of 62 (2+4+8+16+32)
        /// therefore means Monday through Friday.
        /// </summary>
        private enum DayOfWeekFlag : short
        {
            None = 0,
            Sunday = 1,
            Monday = 2,
            Tuesday = 4,
            Wednesday = 8,
            Thursday = 16,
            Friday = 32,
            Saturday = 64
        }

        /// <summary>
        /// Tests only the bit belonging to the date's own weekday. A mask of 0 never matches, and
        /// bits above Saturday have no effect. For example, DOW 62 with a Sunday date fails because
        /// bit 1 is clear.
        /// </summary>
        private static bool IsMatchingDay(int DOW, DateTime date)
        {
            bool dayOfWeekIsInBitMask = false;
            if (((DayOfWeekFlag)DOW & DayOfWeekFlag.Sunday) == DayOfWeekFlag.Sunday && date.DayOfWeek == DayOfWeek.Sunday) dayOfWeekIsInBitMask = true;
            if (((DayOfWeekFlag)DOW & DayOfWeekFlag.Monday) == DayOfWeekFlag.Monday && date.DayOfWeek == DayOfWeek.Monday) dayOfWeekIsInBitMask = true;
            if (((DayOfWeekFlag)DOW & DayOfWeekFlag.Tuesday) == DayOfWeekFlag.Tuesday && date.DayOfWeek == DayOfWeek.Tuesday) dayOfWeekIsInBitMask = true;
            if (((DayOfWeekFlag)DOW & DayOfWeekFlag.Wednesday) == DayOfWeekFlag.Wednesday && date.DayOfWeek == DayOfWeek.Wednesday) dayOfWeekIsInBitMask = true;
            if (((DayOfWeekFlag)DOW & DayOfWeekFlag.Thursday) == DayOfWeekFlag.Thursday && date.DayOfWeek == DayOfWeek.Thursday) dayOfWeekIsInBitMask = true;
            if (((DayOfWeekFlag)DOW & DayOfWeekFlag.Friday) == DayOfWeekFlag.Friday && date.DayOfWeek == DayOfWeek.Friday) dayOfWeekIsInBitMask = true;
            if (((DayOfWeekFlag)DOW & DayOfWeekFlag.Saturday) == DayOfWeekFlag.Saturday && date.DayOfWeek == DayOfWeek.Saturday) dayOfWeekIsInBitMask = true;

            return dayOfWeekIsInBitMask;
        }

        public static string GetMenuItemCategoryName(Guid menuItemCategoryId)
        {
            return DALHelper.Instance.GetMenuItemCategoryNameById(menuItemCategoryId);
        }

        internal static string GetSalesCategoryName(Guid salesCategoryId)
        {
            return DALHelper.Instance.GetSalesCategoryNameById(salesCategoryId);
        }

        public static Dictionary<Guid, string> SalesCategoryNamesById
        {
            get
            {
                return DALHelper.Instance.SalesCategoryNamesById;
            }
        }

        public static IReadOnlyDictionary<Guid, string> MenuItemNamesById
        {
            get
            {
                return DALHelper.Instance.MenuItemNamesById;
            }
        }

        public static Dictionary<Guid, List<Guid>> SalesCategoryIdsByReportingGroupId
        {
            get
            {
                return DALHelper.Instance.SalesCategoryIdsByReportingGroupId;
            }
        }

        public static Dictionary<Guid, string> ReportingGroupNamesById
        {
            get
            {
                return DALHelper.Instance.ReportingGroupNamesById;
            }
        }

        public static List<Guid> SalesCategoryIdsExcludedForTipShare
        {
            get
            {
                return DALHelper.Instance.SalesCategoryIdsExcludedForTipShare;
            }
        }

        /// <summary>
        /// The category name comes from the first MenuItemCategoryItems entry only, so when an item
        /// has several categories, their order decides which name is shown. An item with no
        /// category gives "No Category: " plus its own name. An id missing from MenuItemsById gives
        /// "No Category: UNKNOWN ITEM". The entry's MenuItemCategory must be loaded.
        /// </summary>
        public static string GetMenuItemMenuItemCategoryName(Guid menuItemId)
        {
            MenuItem menuItem;
            if (DALHelper.Instance.MenuItemsById.TryGetValue(menuItemId, out menuItem))
            {
                var menuItemCategoryItem = menuItem.MenuItemCategoryItems.FirstOrDefault();
                if (menuItemCategoryItem != null)
                {
                    return menuItemCategoryItem.MenuItemCategory.Name;
                }
                else
                {
                    return "No Category: " + menuItem.Name;
                }
            }
            return "No Category: " + UNKNOWN_ITEM;
        }

        /// <summary>
        /// Picks the same first category entry as GetMenuItemMenuItemCategoryName, so the id and
        /// the name agree. Returns Guid.Empty both for an unknown item and for an item with no
        /// category.
        /// </summary>
        public static Guid GetMenuItemMenuItemCategoryId(Guid menuItemId)
        {
            MenuItem menuItem;
            if (DALHelper.Instance.MenuItemsById.TryGetValue(menuItemId, out menuItem))
            {
                var menuItemCategoryItem = menuItem.MenuItemCategoryItems.FirstOrDefault();
                if (menuItemCategoryItem != null)
                {
                    return (Guid)menuItemCategoryItem.MenuItemCategoryId;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Re-fetched through DALHelper on each access, as are the other private list properties.
        /// </summary>
        private static List<PricingOverride> PricingOverrides
        {
            get { return DALHelper.Instance.GetListOfPricingOverridesByName().ToList(); }
        }

        /// <summary>
        /// Rebuilt on each get. Items whose SalesCategoryId is Guid.Empty are left out, and a list
        /// is created the first time its category id is seen. Ids within a list follow the
        /// enumeration order of MenuItemsById.Values.
        /// </summary>
        public static Dictionary<Guid, List<Guid>> MenuItemIdsBySalesCategoryId
        {
            get
            {
                var menuItemIdsBySalesCategoryId= new Dictionary<Guid,List<Guid>>();
                foreach (var item in DALHelper.Instance.MenuItemsById.Values)
                {
                    var salesCategoryId = item.SalesCategoryId;
                    if (salesCategoryId != Guid.Empty)
                    {
                        if (!menuItemIdsBySalesCategoryId.Keys.Contains(salesCategoryId)) menuItemIdsBySalesCategoryId.Add(salesCategoryId, new List<Guid>());
                        menuItemIdsBySalesCategoryId[salesCategoryId].Add(item.MenuItemId);
                    }
                }
                return menuItemIdsBySalesCategoryId;
            }
        }

        public static Dictionary<Guid, string> ComponentNamesById
        {
            get
            {
                return DALHelper.Instance.ComponentNamesById;
            }
        }

        public static Dictionary<Guid, Guid> ComponentCategoryIdByComponentId
        {
            get
            {
                return DALHelper.Instance.ComponentCategoryIdByComponentId;
            }
        }

        public static Dictionary<Guid, string> ComponentCategoryNamesById
        {
            get
            {
                return DALHelper.Instance.ComponentCategoryNamesById;
            }
        }

        internal static PricingOverride GetPricingOverrideById(Guid Id)
        {
            return PricingOverrides.Where(p => p.PricingOverrideId == Id).FirstOrDefault();
        }

        /// <summary>
        /// Uses GetMenuItemMenuItemCategoryId, so items without a category are skipped through its
        /// Guid.Empty result. Each item's category is again its first category entry, which means
        /// an item is listed under one category only.
        /// </summary>
        public static Dictionary<Guid, List<Guid>> MenuItemIdsByMenuItemCategoryId
        {
            get
            {
                var menuItemIdsByMenuItemCategoryId = new Dictionary<Guid, List<Guid>>();
                foreach (var item in DALHelper.Instance.MenuItemsById.Values)
                {
                    var menuItemCategoryId = GetMenuItemMenuItemCategoryId(item.MenuItemId);
                    if (menuItemCategoryId != Guid.Empty)
                    {
                        if (!menuItemIdsByMenuItemCategoryId.Keys.Contains(menuItemCategoryId)) menuItemIdsByMenuItemCategoryId.Add(menuItemCategoryId, new List<Guid>());
                        menuItemIdsByMenuItemCategoryId[menuItemCategoryId].Add(item.MenuItemId);
                    }
                }
                return menuItemIdsByMenuItemCategoryId;
            }
        }

        public static Dictionary<Guid, string> UserKeyCodesByUserId
        {
            get
            {
                return DALHelper.Instance.UserKeyCodesByUserId;
            }
        }

        public static Dictionary<Guid, string> UserNamesById
        {
            get
            {
                return DALHelper.Instance.UserNamesById;
            }
        }

        public static Dictionary<Guid, string> JobNamesById
        {
            get
            {
                return DALHelper.Instance.JobNamesById;
            }
        }

        /// <summary>
        /// Returns null when no job has the id.
        /// </summary>
        public static Job GetJobById(Guid jobId)
        {
            return Jobs.Where(l => l.JobId == jobId).FirstOrDefault();
        }

        private static List<Job> Jobs
        {
            get { return DALHelper.Instance.GetListOfJobsOrderByName(); }
        }

        public static Dictionary<Guid, string> PaymentOptionNamesById
        {
            get
            {
                return DALHelper.Instance.PaymentOptionNamesById;
            }
        }

        public static Dictionary<Guid,string> PaidoutReasonNamesById
        {
            get
            {
                return DALHelper.Instance.PaidoutReasonNamesById;
            }
        }

        public static Dictionary<Guid, string> TaxNamesById
        {
            get
            {
                return DALHelper.Instance.TaxNamesById;
            }
        }

        public static Dictionary<Guid, decimal> TipSharePctByJobId
        {
            get
            {
                return DALHelper.Instance.TipSharePctByJobId;
            }
        }

        /// <summary>
        /// Logger named after this class, resolved once through reflection on the declaring type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared by every AdjustmentReasons build so that only one rebuild runs at a time.
        /// </summary>
        private static object _adjustmentLock = new object();
        private static List<Area> _areas = new List<Area>();
    }
}
