/*
 * Answers tax-engine lookups for combos, gratuities, menu items and taxes through the injected
 * cache manager. Each lookup is a linear search over one of the cache's collections, returning the
 * first match or null.
 */
using System;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;

namespace Renrotec.TaxEngine.Management
{
    public class TaxEngineLookup : ITaxEngineLookup
    {
        private readonly ICacheManager _cacheManager;

        public TaxEngineLookup(ICacheManager cacheManager)
        {
            // Failing at construction means every later lookup can rely on a non-null cache.
            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }
            _cacheManager = cacheManager;
        }

        public Combo GetBySiteMenuItem(Guid menuItemId, Guid siteId)
        {
            return _cacheManager.Combos.FirstOrDefault(c => c.MenuItem.MenuItemId == menuItemId);
        }

        public Gratuity GetGratuityById(Guid id)
        {
            return _cacheManager.GratuityDefinitions.FirstOrDefault(g => g.GratuityId == id);
        }

        public MenuItem GetSiteMenuItem(Guid menuItemId, Guid siteId)
        {
            return _cacheManager.MenuItems.FirstOrDefault(m => m.MenuItemId == menuItemId);
        }

        public Tax GetTaxBySiteId(Guid taxId, Guid siteId)
        {
            return _cacheManager.Taxes.FirstOrDefault(t => t.TaxId == taxId);
        }

        public System.Collections.Generic.List<Tax> GetTaxesEnabledForMenu(Guid menuId)
        {
            // Builds a new list, which is empty when no tax lists menuId as eligible, so callers
            // can change it without touching the cache.
            return _cacheManager.Taxes.Where(t => t.EligibleMenuIds.Contains(menuId)).ToList();
        }
    }
}
