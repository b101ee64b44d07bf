/*
 * Fills one site's MenuCache with its areas, day parts, area-day-part menus, menu item categories
 * and category tags, read from the database context with LINQ and converted through
 * PopulateMenuCache. PopulateAreasAndDayParts also returns, through its out parameter, the
 * still-unexecuted query of the site's area-day-part menus to the caller.
 * PopulateMenuItemCategories converts the categories reached from a menus query, then attaches
 * adjustment-reason ids to the already converted category objects, so that conversion must happen
 * before its final loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.Media;
using MELVAVEL.DAL.Models.MenuItems;
using System.Data.Entity;
using Site = MELVAVEL.DAL.Models.Site;
namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    /// <summary>
    /// Serailises a site config object to json format
    /// </summary>
    public partial class NewSiteJSONAdapter : IDeployAdapter<string>
    {
        /// <summary>
        /// Creates the list of areas and day parts.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="site">The site.</param>
        /// <param name="mCache">The m cache.</param>
        /// <param name="areaDayPartMenusQuery">The area day part menus query.</param>
        private void PopulateAreasAndDayParts(MelvavelContext db, Guid accountId, Site site, MenuCache mCache, out IQueryable<MELVAVEL.DAL.Models.AreaDayPartMenu> areaDayPartMenusQuery)
        {
            // Left as a deferred query limited to the account's areas linked to this site, so the
            // later SelectMany calls build on it as database queries.
            var siteAreas = db.Areas.Where(a => a.AccountId == accountId).Where(a => a.AreaSites.Any(ars => ars.SiteId == site.SiteId));

            var siteAreasList = siteAreas.ToList();

            //Get all areas assigned to the site
            mCache.DataDefinitions.Areas = PopulateMenuCache<Areas, MELVAVEL.DAL.Models.Area, Renrotec.Integration.DTO.MenuCache.Composite.Area>(siteAreas);
            
            //Get all dayparts assigned to the site
            var dayParts = siteAreas.SelectMany(a => a.AreaDayPartMenus).Select(a => a.DayPart).Distinct().ToList();
            // A day part used by several of the site's areas is listed once because of Distinct.
            mCache.DataDefinitions.DayParts = PopulateMenuCache<DayParts, MELVAVEL.DAL.Models.DayPart, Renrotec.Integration.DTO.MenuCache.Composite.DayPart>(dayParts);

            //Get all area day part menus assigned to the site
            areaDayPartMenusQuery = siteAreas.SelectMany(a => a.AreaDayPartMenus).Distinct();
            // Include loads each row's Menu in the same query before conversion; the query handed
            // back through the out parameter is left without this Include.
            var areaDayPartMenus = areaDayPartMenusQuery.Include(a => a.Menu).ToList();
            mCache.DataDefinitions.AreaDayPartMenus = PopulateMenuCache<AreaDayPartMenus, MELVAVEL.DAL.Models.AreaDayPartMenu, Renrotec.Integration.DTO.MenuCache.Composite.AreaDayPartMenu>(areaDayPartMenus);
        }

        /// <summary>
        /// Populates the menu item categories.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="menus">The menus.</param>
        /// <param name="mCache">The m cache.</param>
        /// <param name="accountId">The account identifier.</param>
        private void PopulateMenuItemCategories(MelvavelContext db, IQueryable<MELVAVEL.DAL.Models.Menu> menus, MenuCache mCache, Guid accountId)
        {
            // Categories are gathered across all given menus, deduplicated, and loaded with their
            // items, tag and media items (with presentation types) before conversion.
            var menuItemCategories = menus.SelectMany(m => m.MenuMenuCategories).Select(m => m.MenuItemCategory).Distinct()
                .Include(mic => mic.MenuItemCategoryItems)
                .Include(mic => mic.MenuItemCategoryTag)
                .Include(mic => mic.MenuItemCategoryMediaItems.Select(mimi => mimi.MediaItemPresentationType))
                .ToList();

            mCache.DataDefinitions.MenuItemCategories = PopulateMenuCache<MenuItemCategories, MELVAVEL.DAL.Models.MenuItemCategory, Renrotec.Integration.DTO.MenuCache.Composite.MenuItemCategory>(menuItemCategories);

            // Runs in memory over the loaded categories, so a tag shared by several categories is
            // taken from the already loaded entities.
            var menuItemCategoryTags = menuItemCategories.Select(mic => mic.MenuItemCategoryTag).Distinct();

            mCache.DataDefinitions.MenuItemCategoryTags = PopulateMenuCache<MenuItemCategoryTags, MELVAVEL.DAL.Models.MenuItemCategoryTag, Renrotec.Integration.DTO.MenuCache.Composite.MenuItemCategoryTag>(menuItemCategoryTags);

            // Loads inclusions for every category in the account, not just this site's; entries
            // for categories outside the cache are simply never matched below.
            var menuItemCategoryAdjustmentReasonInclusions =
                (from a in db.MenuItemCategoryAdjustmentReasonInclusions where (a.MenuItemCategory.AccountId == accountId) select a).ToList();

            // Maps each category id to its adjustment reason ids, e.g. rows (C1,R1), (C1,R2),
            // (C2,R3) give C1 to [R1,R2] and C2 to [R3].
            var menuItemAdjustmentReasonInclusions = new Dictionary<Guid, List<Guid>>();
            foreach (var menuItemCategoryId in menuItemCategoryAdjustmentReasonInclusions.Select(i => i.MenuItemCategoryId).Distinct())
            {
                if (!menuItemAdjustmentReasonInclusions.ContainsKey(menuItemCategoryId))
                {
                    var adjustmentReasons =
                        menuItemCategoryAdjustmentReasonInclusions
                            .Where(ami => ami.MenuItemCategoryId == menuItemCategoryId)
                            .Select(r => r.AdjustmentReasonId).ToList();
                    menuItemAdjustmentReasonInclusions.Add(menuItemCategoryId, adjustmentReasons);
                }
            }

            // Works on the converted objects already stored in the cache; a category with no
            // inclusion rows keeps the value the conversion gave it.
            foreach (var menuItemCategory in mCache.DataDefinitions.MenuItemCategories.MenuItemCategory)
            {
                if (menuItemAdjustmentReasonInclusions.ContainsKey(menuItemCategory.MenuItemCategoryId))
                {
                    menuItemCategory.MenuItemCategoryAdjustmentReasonInclusions =
                        menuItemAdjustmentReasonInclusions[menuItemCategory.MenuItemCategoryId];
                }
            }
        }
    }
}
