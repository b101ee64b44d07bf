/*
 * Helpers that merge override values into menu data and work out which adjustment reasons are
 * excluded per menu item for one site. The OverrideValue overloads take an override when one is
 * present and otherwise keep the current value. GetMenuDefinitionServingOptionPricingOverride
 * keeps only the serving options that carry pricing overrides.
 * GetSiteMenuItemAdjustmentExclusionsDictionary reads exclusions through the given MenuItemDal and
 * drops reasons that belong to programs of other sites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.MenuItems;
using log4net;
using Newtonsoft.Json;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using Site = MELVAVEL.DAL.Models.Site;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class SiteJSONAdapter: IDeployAdapter<string>
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Private Methods

        /// <summary>
        /// Returns null, not an empty list, when no option has pricing overrides, so callers must
        /// check for null; a null value list throws in the foreach.
        /// </summary>
        private List<CollapsedServingOption> GetMenuDefinitionServingOptionPricingOverride(List<CollapsedServingOption> value)
        {
            List<CollapsedServingOption> result = null;
            foreach (var servingOption in value)
            {
                if (servingOption == null || IsNullOrEmpty(servingOption.PricingOverrides))
                {
                    continue;
                }

                if (result == null)
                {
                    result = new List<CollapsedServingOption>();
                }

                result.Add(servingOption);
            }

            return result;
        }

        private bool IsNullOrEmpty<T>(ICollection<T> collection)
        {
            return (collection == null) || (collection.Count() == 0);
        }

        /// <summary>
        /// For a value-type T, overrideValue can never be null, so the override always wins. The
        /// nullable overloads below cover bool, decimal and int so that null means "keep current".
        /// </summary>
        private T OverrideValue<T>(T currentValue, T overrideValue)
        {
            if (overrideValue == null)
            {
                return currentValue;
            }

            return overrideValue;
        }
        /// <summary>
        /// Example: OverrideValue(true, false) gives false, and OverrideValue(true, null) gives
        /// true.
        /// </summary>
        private bool OverrideValue(bool currentValue, bool? overrideValue)
        {
            if (!overrideValue.HasValue)
            {
                return currentValue;
            }

            return overrideValue.Value;
        }

        private decimal OverrideValue(decimal currentValue, decimal? overrideValue)
        {
            if (!overrideValue.HasValue)
            {
                return currentValue;
            }

            return overrideValue.Value;
        }

        private int OverrideValue(int currentValue, int? overrideValue)
        {
            if (!overrideValue.HasValue)
            {
                return currentValue;
            }

            return overrideValue.Value;
        }
        private Dictionary<Guid, List<Guid>> GetSiteMenuItemAdjustmentExclusionsDictionary(MenuItemDal dal, Guid siteId, IEnumerable<Guid> menuItemIds)
        {
            var menuItemAdjustmentExclusions = dal.DataContext.AdjustmentMenuItemExclusions.Where(mie => menuItemIds.Contains(mie.MenuItemId)).ToList();
            // Collects the reason IDs that a program at a different site uses; a program's
            // AdjustmentReasonId only matches an exclusion's reason when the two are equal.
            var otherSiteProgramAdjustmentReasonIds = menuItemAdjustmentExclusions
                .Join(dal.DataContext.Programs, q => (Guid?)q.AdjustmentReasonId, p => p.AdjustmentReasonId, (q, p) => new { q, p })
                .Where(a => a.p.SiteId != siteId)
                .Select(a => a.q.AdjustmentReasonId);

            var result = new Dictionary<Guid, List<Guid>>();

            // Example: exclusions (M1,R1), (M1,R2) and (M2,R3), where R2 belongs to another site's
            // program, give M1→[R1] and M2→[R3]. A menu item whose reasons are all filtered out
            // still gets an empty list. Items with no exclusions get no key.
            foreach (var menuItemId in menuItemAdjustmentExclusions.Select(i => i.MenuItemId).Distinct())
            {
                // Distinct already makes each menuItemId unique, so this check always passes.
                if (!result.ContainsKey(menuItemId))
                {
                    result.Add(menuItemId, new List<Guid>());
                    result[menuItemId].AddRange(menuItemAdjustmentExclusions
                        .Where(ami => ami.MenuItemId == menuItemId && !otherSiteProgramAdjustmentReasonIds.Contains(ami.AdjustmentReasonId))
                        .Select(r => r.AdjustmentReasonId).ToArray());
                }
            }

            return result;
        }
        #endregion
    }
}
