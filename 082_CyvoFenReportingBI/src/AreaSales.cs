/*
 * Splits sales totals by area. Every user session and check goes to one overall SalesProcessor and
 * also to a per-area SalesProcessor, which is created on first use and keyed by the area whose
 * location list contains the source location. Paid-outs and cashouts reach only the overall
 * processor, so per-area processors never see them. All processors are built from the same
 * configuration values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static CyvoFen.Reporting.BI.Classes.CheckFilter;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.Interfaces;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;

namespace CyvoFen.Reporting.BI
{
    /// <summary>
    /// Callers feed data through the Process methods, then read combined totals from Sales and
    /// per-area totals from SalesByAreaId.
    /// </summary>
    public class AreaSales : IAreaSales, IUserSessionProcessor
    {
        private readonly IReadOnlyCollection<Guid> _adjustmentReasonsIdsNotInGrossSales;
        private readonly IReadOnlyCollection<Guid> _adjustmentReasonsIdsTaxExempt;
        private readonly IReadOnlyCollection<Guid> _salesCategoryIdsExcludedForTipShare;
        /// <summary>
        /// Maps an area id to its location ids. GetAreaKey scans these lists in turn for every
        /// session and check.
        /// </summary>
        private readonly IReadOnlyDictionary<Guid, List<Guid>> _locationIdsByAreaId;
        private readonly IReadOnlyDictionary<Guid, List<Guid>> _menuItemIdsByMenuItemCategoryId;
        private readonly IReadOnlyDictionary<Guid, List<Guid>> _menuItemIdsBySalesCategoryId;
        private readonly IReadOnlyDictionary<AdjustmentType, List<Guid>> _adjustmentReasonIdsByAdjustmentType;
        private readonly SalesProcessor _sales;
        /// <summary>
        /// Filled lazily by ProcessUserSession and ProcessCheck, with one entry for each distinct
        /// area key seen. This includes Guid.Empty for locations in no area.
        /// </summary>
        private readonly Dictionary<Guid, SalesProcessor> _salesByAreaId;
        private readonly CheckOpenOrClosedFilter _checkFilter;
        private readonly bool _includeChargedTipsInCashOwed;

        public AreaSales(IReadOnlyCollection<Guid> adjustmentReasonIdsNotInGrossSales,
                        IReadOnlyCollection<Guid> adjustmentReasonIdsTaxExempt,
                        IReadOnlyDictionary<Guid, List<Guid>> menuItemIdsByMenuItemCategoryId,
                        IReadOnlyDictionary<Guid, List<Guid>> menuItemIdsBySalesCategoryId,
                        IReadOnlyDictionary<Guid, List<Guid>> locationIdsByAreaId,
                        IReadOnlyDictionary<AdjustmentType, List<Guid>> adjustmentReasonIdsByAdjustmentType,
                        CheckOpenOrClosedFilter checkFilter,
                        IReadOnlyCollection<Guid> salesCategoryIdsExcludedForTipShare,
                        bool includeChargedTipsInCashOwed)
        {
            _checkFilter = checkFilter;
            _adjustmentReasonsIdsNotInGrossSales = adjustmentReasonIdsNotInGrossSales;
            _adjustmentReasonsIdsTaxExempt = adjustmentReasonIdsTaxExempt;
            _menuItemIdsByMenuItemCategoryId = menuItemIdsByMenuItemCategoryId;
            _menuItemIdsBySalesCategoryId = menuItemIdsBySalesCategoryId;
            _locationIdsByAreaId = locationIdsByAreaId;
            _adjustmentReasonIdsByAdjustmentType = adjustmentReasonIdsByAdjustmentType;
            _salesByAreaId = new Dictionary<Guid, SalesProcessor>();
            _salesCategoryIdsExcludedForTipShare = salesCategoryIdsExcludedForTipShare;
            _includeChargedTipsInCashOwed = includeChargedTipsInCashOwed;

            // The overall processor is built from the constructor arguments, and the same
            // references are kept in the fields used later to build the area processors.
            _sales = new SalesProcessor(adjustmentReasonIdsNotInGrossSales, adjustmentReasonIdsTaxExempt, menuItemIdsByMenuItemCategoryId, menuItemIdsBySalesCategoryId, adjustmentReasonIdsByAdjustmentType, _checkFilter, _salesCategoryIdsExcludedForTipShare, _includeChargedTipsInCashOwed);
        }

        public SalesProcessor Sales
        {
            get { return _sales; }
        }

        public Dictionary<Guid, SalesProcessor> SalesByAreaId
        {
            get { return _salesByAreaId; }
        }

        public void ProcessUserSession(UserSession userSession)
        {
            _sales.ProcessUserSession(userSession);

            // A location listed under no area yields Guid.Empty, so all such sessions are grouped
            // under that key rather than dropped.
            Guid areaKey = GetAreaKey(userSession.MasterCheck.SourceLocationId);

            // The first data for an area creates its processor with the same configuration as the
            // overall one.
            if (!_salesByAreaId.ContainsKey(areaKey))
            {
                _salesByAreaId.Add(areaKey, new SalesProcessor(_adjustmentReasonsIdsNotInGrossSales, _adjustmentReasonsIdsTaxExempt, _menuItemIdsByMenuItemCategoryId, _menuItemIdsBySalesCategoryId, _adjustmentReasonIdsByAdjustmentType, _checkFilter, _salesCategoryIdsExcludedForTipShare, _includeChargedTipsInCashOwed));
            }

            // Each session is processed twice, once overall and once for its area, so an area's
            // totals cover only sessions from its own locations.
            _salesByAreaId[areaKey].ProcessUserSession(userSession);
        }

        public void ProcessCheck(Check check)
        {
            _sales.ProcessCheck(check);

            Guid areaKey = GetAreaKey(check.SourceLocationId);

            if (!_salesByAreaId.ContainsKey(areaKey))
            {
                _salesByAreaId.Add(areaKey, new SalesProcessor(_adjustmentReasonsIdsNotInGrossSales, _adjustmentReasonsIdsTaxExempt, _menuItemIdsByMenuItemCategoryId, _menuItemIdsBySalesCategoryId, _adjustmentReasonIdsByAdjustmentType, _checkFilter, _salesCategoryIdsExcludedForTipShare, _includeChargedTipsInCashOwed));
            }

            _salesByAreaId[areaKey].ProcessCheck(check);
        }

        /// <summary>
        /// Returns the key of the first area, in dictionary enumeration order, whose list contains
        /// the location. If a location is listed under two areas, only that first one receives its
        /// data. For example, a location in area A only gives A, and a location in no list gives
        /// Guid.Empty.
        /// </summary>
        private Guid GetAreaKey(Guid locationId)
        {
            Guid key = Guid.Empty;

            foreach (KeyValuePair<Guid, List<Guid>> locationIdsForAreaId in _locationIdsByAreaId.Where(locationIdsForAreaId => locationIdsForAreaId.Value.Contains(locationId)))
            {
                return locationIdsForAreaId.Key;
            }

            return key;
        }

        /// <summary>
        /// There is no area lookup here, so paid-outs affect only Sales and no entry of
        /// SalesByAreaId.
        /// </summary>
        public void ProcessPaidout(PaidOut paidOut)
        {
            _sales.ProcessPaidout(paidOut);
        }

        /// <summary>
        /// Likewise, only the overall processor records cashouts.
        /// </summary>
        public void ProcessCashout(Cashout cashout)
        {
            _sales.ProcessCashout(cashout);
        }
    }
}
