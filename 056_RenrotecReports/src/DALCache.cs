/*
 * Serves report code with lookups of adjustment reasons, locations, areas, day parts and pricing
 * overrides, held in static collections that are filled from DALHelper.Instance on first use,
 * while menu item, sales category and configuration lookups go to DALHelper on every call. Each
 * cached collection is reloaded whenever it is null or empty, so reads go through the private
 * properties rather than the backing fields, which start as empty collections to force that first
 * load. Name lookups fall back to UNKNOWN when an id has no match; some id lookups instead return
 * null, Guid.Empty or a default adjustment type, and one throws.
 */
namespace Renrotec.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.Reporting.Domain.DTO.Entities;
    using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
    using AdjustmentType = CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentType;
    using AdjustmentReason = CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentReason;

    /// <summary>
    /// Holds no instance state; every member is static and shares the cached collections declared
    /// near the end of the class.
    /// </summary>
    internal static class DALCache
    {
        #region Grosssales
        /// <summary>
        /// Determine adjustment reason name for given reasonid
        /// </summary>
        public static string GetAdjustmentReasonDescriptionByReasonId(AdjustmentType type, Guid adjustmentReasonId)
        {
            // Indexing by type throws KeyNotFoundException for a type outside the five keys the
            // cache always holds; a reason id missing from that type's list gives null and so the
            // UNKNOWN text.
            AdjustmentReason ar = AdjustmentReasons[type]
                                .FirstOrDefault(ar2 => ar2.AdjustmentReasonId == adjustmentReasonId);
            return ar != null ? ar.Description : DALCache.UNKNOWN;
        }

        /// <summary>
        /// Returns a new list holding the reasons cached under GrossSalesAdjustment, so callers can
        /// add or remove entries without changing the cache, though the reason objects themselves
        /// are the cached ones.
        /// </summary>
        public static List<AdjustmentReason> AdjustmentReasonsNotInGrossSales()
        {
            List<AdjustmentReason> adjustments = new List<AdjustmentReason>();
            List<AdjustmentReason> adjs = AdjustmentReasons[AdjustmentType.GrossSalesAdjustment];
            adjustments.AddRange(adjs.ToArray());

            return adjustments;
        }

        /// <summary>
        /// Builds a fresh dictionary on each call with one entry per cached type, including types
        /// whose list is empty, each mapping to the ids of that type's reasons in cache order.
        /// </summary>
        public static Dictionary<AdjustmentType, List<Guid>> AdjustmentReasonIdsByAdjustmentType()
        {
            Dictionary<AdjustmentType, List<Guid>> types = new Dictionary<AdjustmentType, List<Guid>>();

            foreach (AdjustmentType adjustmentType in AdjustmentReasons.Keys)
            {
                types.Add(adjustmentType, new List<Guid>());
                foreach (AdjustmentReason adjustmentReason in AdjustmentReasons[adjustmentType])
                {
                    types[adjustmentType].Add(adjustmentReason.AdjustmentReasonId);
                }
            }

            return types;
        }

        /// <summary>
        /// Returns the ids of the reasons cached under GrossSalesAdjustment, as a new list on each
        /// call.
        /// </summary>
        public static List<Guid> VoidAdjustmentReasons()
        {
            List<Guid> returnVal = new List<Guid>();

            IEnumerable<Guid> vars = AdjustmentReasons[AdjustmentType.GrossSalesAdjustment].Select(
                    adj => adj.AdjustmentReasonId);
            returnVal.AddRange(vars);

            return returnVal;
        }

        /// <summary>
        /// Same shape as VoidAdjustmentReasons but reads the TaxExemptAdjustment list, which is
        /// empty when no adjustment type from DALHelper matched that name.
        /// </summary>
        public static List<Guid> TaxExemptAdjustmentReasons()
        {
            List<Guid> returnVal = new List<Guid>();

            IEnumerable<Guid> vars =
                AdjustmentReasons[AdjustmentType.TaxExemptAdjustment].Select(
                    adj => adj.AdjustmentReasonId);
            returnVal.AddRange(vars);

            return returnVal;
        }

        /// <summary>
        /// Get the type of adjustment reason a guid belongs to.
        /// </summary>
        public static AdjustmentType GetAdjustmentTypeByReasonId(Guid adjustmentReasonId)
        {
            // SplitCheckSalesAdjustment is the result when no cached list holds the id, so an
            // unknown id and a real split-check reason give the same answer.
            AdjustmentType returnValue = AdjustmentType.SplitCheckSalesAdjustment;
            // Keys are scanned in enumeration order and the loop stops at the first list
            // containing the id, so an id present under two types reports the first one reached.
            foreach (AdjustmentType adjustmentType in AdjustmentReasons.Keys)
            {
                if (AdjustmentReasons[adjustmentType].Where(a => a.AdjustmentReasonId == adjustmentReasonId).FirstOrDefault() != null)
                {
                    returnValue = adjustmentType;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Loads the five-entry map once: after the first build it always has five keys, so Count
        /// is never zero again and later reads return the same dictionary even when every list is
        /// empty.
        /// </summary>
        private static Dictionary<AdjustmentType, List<AdjustmentReason>> AdjustmentReasons
        {
            get
            {
                if (_adjustmentReasons == null || _adjustmentReasons.Count == 0)
                {
                    _adjustmentReasons = new Dictionary<AdjustmentType, List<AdjustmentReason>>();

                    _adjustmentReasons.Add(AdjustmentType.GrossSalesAdjustment, new List<AdjustmentReason>());
                    _adjustmentReasons.Add(AdjustmentType.SplitCheckSalesAdjustment, new List<AdjustmentReason>());
                    _adjustmentReasons.Add(AdjustmentType.NetSalesAdjustment, new List<AdjustmentReason>());
                    _adjustmentReasons.Add(AdjustmentType.AppToPayAdjustment, new List<AdjustmentReason>());
                    _adjustmentReasons.Add(AdjustmentType.TaxExemptAdjustment, new List<AdjustmentReason>());

                    // Each adjustment type row returned here costs one more data call below to
                    // fetch its reasons.
                    List<Renrotec.Reporting.Domain.DTO.Entities.AdjustmentType> adjTypes = DALHelper.Instance.GetAdjutmentTypes();

                    foreach (Renrotec.Reporting.Domain.DTO.Entities.AdjustmentType type in adjTypes)
                    {
                        List<AdjustmentReason> adjs = DALHelper.Instance.GetAdjustmentReasonsByType(type.AdjustmentTypeID);

                        // Rows are matched to the enum by comparing EnumName with the enum member
                        // name, ignoring case; e.g. EnumName "taxexemptadjustment" fills the
                        // TaxExemptAdjustment list. Rows whose name matches none of the five are
                        // fetched but dropped, and two rows with the same name both add to one
                        // list.
                        if (type.EnumName.ToLower() == AdjustmentType.GrossSalesAdjustment.ToString().ToLower())
                        {
                            _adjustmentReasons[AdjustmentType.GrossSalesAdjustment].AddRange(adjs.ToArray());
                        }
                        if (type.EnumName.ToLower() == AdjustmentType.SplitCheckSalesAdjustment.ToString().ToLower())
                        {
                            _adjustmentReasons[AdjustmentType.SplitCheckSalesAdjustment].AddRange(adjs.ToArray());
                        }
                        if (type.EnumName.ToLower() == AdjustmentType.NetSalesAdjustment.ToString().ToLower())
                        {
                            _adjustmentReasons[AdjustmentType.NetSalesAdjustment].AddRange(adjs.ToArray());
                        }
                        if (type.EnumName.ToLower() == AdjustmentType.AppToPayAdjustment.ToString().ToLower())
                        {
                            _adjustmentReasons[AdjustmentType.AppToPayAdjustment].AddRange(adjs.ToArray());
                        }
                        if (type.EnumName.ToLower() == AdjustmentType.TaxExemptAdjustment.ToString().ToLower())
                        {
                            _adjustmentReasons[AdjustmentType.TaxExemptAdjustment].AddRange(adjs.ToArray());
                        }
                    }

                    return _adjustmentReasons;
                }

                return _adjustmentReasons;
            }
        }
        #endregion

        #region Locations
        /// <summary>
        /// Returns null when the id is not among the cached locations.
        /// </summary>
        public static Location GetLocationById(Guid locationId)
        {
            return Locations.Where(l => l.LocationId == locationId).FirstOrDefault();
        }

        private static List<Location> Locations
        {
            get
            {
                // The list comes back ordered by name; if the data call yields an empty list, the
                // next read queries again.
                if (_locations == null || _locations.Count == 0) _locations = DALHelper.Instance.GetListOfLocationsOrderByName();
                return _locations;
            }
        }
        #endregion

        #region Areas
        public static string GetAreaNameById(Guid areaId)
        {
            Area area = Areas.FirstOrDefault(a => a.AreaId == areaId);
            if (area != null) return area.Name;
            else return DALCache.UNKNOWN;
        }

        /// <summary>
        /// Checks every area without stopping, so if a location is listed under several areas the
        /// last one in the name-ordered list wins; UNKNOWN when none lists it.
        /// </summary>
        public static string GetAreaNameByLocationId(Guid locationId)
        {
            string returnValue = DALCache.UNKNOWN;
            foreach (Area area in Areas)
            {
                if (area.Locations.FirstOrDefault(o => o.LocationId == locationId) != null) returnValue = area.Name;
            }
            return returnValue;
        }

        /// <summary>
        /// Reads the area id from the cached Location rather than from Areas, and First throws
        /// InvalidOperationException when the location id is not cached.
        /// </summary>
        public static Guid GetAreaIdByLocationId(Guid locationId)
        {
            return Locations.First(o => o.LocationId == locationId).AreaId;
        }

        private static List<Area> Areas
        {
            get
            {
                // Cached the same way as Locations: reloaded on every read while the list is
                // empty.
                if (_areas == null || _areas.Count == 0) _areas = DALHelper.Instance.GetListOfAreasOrderByName().ToList();
                return _areas;
            }
        }
        #endregion

        #region Dayparts
        /// <summary>
        /// Determine the day part id for a given date time
        /// </summary>
        public static Guid GetDayPartId(DateTime datetime)
        {
            // Guid.Empty is returned when no day part covers the given moment.
            Guid returnValue = Guid.Empty;
            // StartTime minus its own Date leaves only the time of day, so only the clock part of
            // StartTime and EndTime counts; start is inclusive and end exclusive, e.g. an 11:00 to
            // 14:00 part takes 13:59 but not 14:00. A window whose end time of day is not after
            // its start matches no time. Sorting by layer number ascending and letting each later
            // match overwrite the result makes the match with the highest layer number win, e.g.
            // layers 1 and 3 both matching gives the layer 3 id.
            List<DayPart> layeredDayParts = DayParts.Where(t => datetime.TimeOfDay >= (t.StartTime - t.StartTime.Date)
                                && datetime.TimeOfDay < (t.EndTime - t.EndTime.Date))
                                .OrderBy(l => l.DayPartLayerNumber).ToList();
            if (layeredDayParts != null)
            {
                foreach (DayPart dayPart in layeredDayParts)
                {
                    // The range test uses only the date part of datetime and includes both
                    // StartDate and EndDate; IsMatchingDay then checks the weekday bit.
                    if ((datetime.Date >= dayPart.StartDate) && (datetime.Date <= dayPart.EndDate)
                        && IsMatchingDay(dayPart.DOW, datetime))
                    {
                        returnValue = dayPart.DayPartId;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns null when no cached day part has this id.
        /// </summary>
        internal static DayPart GetDayPartById(Guid daypartid)
        {
            return DayParts.Where(d => d.DayPartId == daypartid).FirstOrDefault();
        }

        private static List<DayPart> DayParts
        {
            get
            {
                if (_dayParts == null || _dayParts.Count == 0) _dayParts = DALHelper.Instance.GetListOfDayPartsOrderByName().ToList();
                return _dayParts;
            }
        }

        /// <summary>
        /// DOW is a bit mask of DayOfWeekFlag values and the date's weekday is tested against its
        /// own bit only. E.g. DOW 62 (2+4+8+16+32) covers Monday to Friday, so a Wednesday gives
        /// true and a Saturday gives false; DOW 0 matches no day.
        /// </summary>
        private static bool IsMatchingDay(int DOW, DateTime date)
        {
            bool returnValue = false;

            if (date.DayOfWeek == DayOfWeek.Sunday && (DOW & (int)DayOfWeekFlag.Sunday) == (int)DayOfWeekFlag.Sunday) returnValue = true;
            if (date.DayOfWeek == DayOfWeek.Monday && (DOW & (int)DayOfWeekFlag.Monday) == (int)DayOfWeekFlag.Monday) returnValue = true;
            if (date.DayOfWeek == DayOfWeek.Tuesday && (DOW & (int)DayOfWeekFlag.Tuesday) == (int)DayOfWeekFlag.Tuesday) returnValue = true;
            if (date.DayOfWeek == DayOfWeek.Wednesday && (DOW & (int)DayOfWeekFlag.Wednesday) == (int)DayOfWeekFlag.Wednesday) returnValue = true;
            if (date.DayOfWeek == DayOfWeek.Thursday && (DOW & (int)DayOfWeekFlag.Thursday) == (int)DayOfWeekFlag.Thursday) returnValue = true;
            if (date.DayOfWeek == DayOfWeek.Friday && (DOW & (int)DayOfWeekFlag.Friday) == (int)DayOfWeekFlag.Friday) returnValue = true;
            if (date.DayOfWeek == DayOfWeek.Saturday && (DOW & (int)DayOfWeekFlag.Saturday) == (int)DayOfWeekFlag.Saturday) returnValue = true;

            return returnValue;
        }
        #endregion

        #region Menu Item Categories
        /// <summary>
        /// Not cached: each call goes to DALHelper.
        /// </summary>
        public static string GetMenuItemCategoryName(Guid menuItemCategoryId)
        {
            return DALHelper.Instance.GetMenuItemCategoryNameById(menuItemCategoryId);
        }
        #endregion

        #region Sales Categories

        internal static string GetSalesCategoryName(Guid salesCategoryId)
        {
            return DALHelper.Instance.GetSalesCategoryNameById(salesCategoryId);
        }

        /// <summary>
        /// Each call fetches the list anew from DALHelper.
        /// </summary>
        internal static List<Guid> SalesCategoryIdsExcludedForTipShare()
        {
           return DALHelper.Instance.GetSalesCategoryIdsExcludedForTipShare();
        }
        #endregion

        #region Menu Items
        /// <summary>
        /// Determine the Menu Item Category for a menu item
        /// </summary>
        /// <param name="menuItemId"></param>
        public static string GetMenuItemMenuItemCategoryName(Guid menuItemId)
        {
            string menuItemCategoryName = string.Empty;
            // Goes through the category-to-items map rather than a direct query, so an item in no
            // category yields UNKNOWN.
            menuItemCategoryName = DALCache.GetMenuItemCategoryNameByMenuItemId(menuItemId);
            return menuItemCategoryName;
        }

        /// <summary>
        /// Determine the Menu Item Category for a menu item
        /// </summary>
        public static Guid GetMenuItemMenuItemCategoryId(Guid menuItemId)
        {
            Guid menuItemCategoryName = Guid.Empty;
            // Queried directly through DALHelper on each call, with no caching.
            menuItemCategoryName = DALHelper.Instance.GetMenuItemMenuItemCategoryId(menuItemId);
            return menuItemCategoryName;
        }

        #endregion

        #region Configuration
        internal static bool IncludeChargedTipsInCashOwed()
        {
            // Read through DALHelper on each call, so a changed setting shows up without reloading
            // anything here.
            return DALHelper.Instance.IncludeChargedTipsInCashOwed();
        }
        #endregion 

        #region Pricing Overrides

        private static List<PricingOverride> PricingOverrides
        {
            get
            {
                // Cached like Locations: reloaded on every read while the list is empty.
                if (_pricingOverrides == null || _pricingOverrides.Count == 0) _pricingOverrides = DALHelper.Instance.GetListOfPricingOverridesByName().ToList();
                return _pricingOverrides;
            }
        }

        internal static PricingOverride GetPricingOverrideById(Guid Id)
        {
            // Returns null when no cached override has this id.
            return PricingOverrides.Where(p => p.PricingOverrideId == Id).FirstOrDefault();
        }
        #endregion

        #region static Dictionarys

        /// <summary>
        /// Find the menu item cateogry name for a menu item id
        /// </summary>
        public static string GetMenuItemCategoryNameByMenuItemId(Guid id)
        {
            string returnValue = DALCache.UNKNOWN;
            // Each call rebuilds the full category map through DALHelper, then asks DALHelper
            // again for the name of the first category whose item list contains the id.
            foreach (KeyValuePair<Guid, List<Guid>> pair in MenuItemIdsByMenuItemCategoryId)
            {
                if (pair.Value.Contains(id))
                {
                    return GetMenuItemCategoryName(pair.Key);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Get a list of all menu item ids (value) for for menu item category (key)
        /// </summary>
        public static Dictionary<Guid, List<Guid>> MenuItemIdsByMenuItemCategoryId
        {
            get
            {
                Dictionary<Guid, List<Guid>> returnValue = new Dictionary<Guid, List<Guid>>();

                // The empty dictionary made above is replaced by the one DALHelper returns, so
                // nothing is kept between reads.
                returnValue = DALHelper.Instance.GetMenuItemIdsByMenuItemCategoryId();

                return returnValue;
            }
        }

        /// <summary>
        /// Get a list of all location ids (value) for for area (key)
        /// </summary>
        public static Dictionary<Guid, List<Guid>> LocationIdsByAreaId
        {
            get
            {
                Dictionary<Guid, List<Guid>> returnValue = new Dictionary<Guid, List<Guid>>();

                // Built on each read from the cached locations; each pass looks the location up
                // again by id, which always succeeds because the id comes from the same list.
                foreach (Location location in Locations)
                {
                    Guid areaid = GetAreaIdByLocationId(location.LocationId);
                    // Locations whose area id is Guid.Empty are left out of the map.
                    if (areaid != Guid.Empty)
                    {
                        if (!returnValue.Keys.Contains(areaid)) returnValue.Add(areaid, new List<Guid>());
                        returnValue[areaid].Add(location.LocationId);
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Get a list of all menu item ids (value) for for sales category (key)
        /// </summary>
        public static Dictionary<Guid, List<Guid>> MenuItemIdsBySalesCategoryId
        {
            get
            {
                Dictionary<Guid, List<Guid>> returnValue = new Dictionary<Guid, List<Guid>>();

                // As with the category map, each read returns a fresh result from DALHelper and
                // the empty dictionary above is discarded.
                returnValue = DALHelper.Instance.GetMenuItemIdsBySalesCategoryId();

                return returnValue;
            }
        }
        #endregion

        /// <summary>
        /// One bit per weekday with Sunday lowest, so a mask can name any set of days; values are
        /// cast to int to test against DOW.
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
        #region statics
        /// <summary>
        /// These start as empty collections so the first property read sees Count == 0 and loads
        /// from DALHelper.
        /// </summary>
        private static Dictionary<AdjustmentType, List<AdjustmentReason>> _adjustmentReasons = new Dictionary<AdjustmentType, List<AdjustmentReason>>();
        private static List<Location> _locations = new List<Location>();
        private static List<Area> _areas = new List<Area>();
        private static List<DayPart> _dayParts = new List<DayPart>();
        private static List<PricingOverride> _pricingOverrides = new List<PricingOverride>();
        #endregion

        #region Common
        /// <summary>
        /// Fallback text returned by the name lookups when an id has no match.
        /// </summary>
        public const string UNKNOWN = "UNKNOWN";
        public const string UNKNOWN_ITEM = "UNKNOWN ITEM";
        #endregion
    }
}
