/*
 * Maps cached MenuItemComponentCategoryRules rows, which link a menu item and a component category
 * to a rule. GetAllItems keeps the raw RuleRuleId. The two filtered queries, one by component
 * category and one by menu item, replace it with the Rule object looked up in the shared cache's
 * Rules collection. Both queries build identical objects and differ only in the field they filter
 * on, so a mapping change made in one is not picked up by the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemComponentCategoryRuleExtension
    {
        /// <summary>
        /// Read once at class initialisation; the CacheData chain is followed again for every row.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<MenuItemComponentCategoryRule> GetAllItems(
            this List<MenuItemComponentCategoryRules> menuItemComponentCategoryRules)
        {
            return menuItemComponentCategoryRules
                .Select(miccr => new MenuItemComponentCategoryRule
                {
                    ComponentCategoryId = miccr.ComponentCategoryId,
                    MenuItemComponentCategoryRuleId = miccr.MenuItemComponentCategoryRuleId,
                    MenuItemId = miccr.MenuItemId,
                    RuleRuleId = miccr.RuleRuleId,
                })
                .ToList();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.MenuItemComponentCategoryRule> GetItemsByComponentCategoryId(
            this List<MenuItemComponentCategoryRules> menuItemComponentCategoryRules, Guid componentCategoryId)
        {
            // Each kept row triggers one Rules lookup by RuleRuleId, and whatever that lookup
            // returns for an unknown id is stored in Rule unchanged.
            return menuItemComponentCategoryRules
                .Where(miccr => miccr.ComponentCategoryId == componentCategoryId)
                .Select(miccr => new Renrotec.DAL.DTO.MenuItems.MenuItemComponentCategoryRule
                {
                    ComponentCategoryId = miccr.ComponentCategoryId,
                    MenuItemComponentCategoryRuleId = miccr.MenuItemComponentCategoryRuleId,
                    MenuItemId = miccr.MenuItemId,
                    Rule = _cacheManager.CALSAVOJson.CacheData.Rules.GetItemByRuleId(miccr.RuleRuleId),
                })
                .ToList();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.MenuItemComponentCategoryRule> GetItemsByMenuItemId(
            this List<MenuItemComponentCategoryRules> menuItemComponentCategoryRules, Guid menuItemId)
        {
            // Same mapping as the component category query, so a rule row tied to both this menu
            // item and a category is built the same way in either result.
            return menuItemComponentCategoryRules
                .Where(miccr => miccr.MenuItemId == menuItemId)
                .Select(miccr => new Renrotec.DAL.DTO.MenuItems.MenuItemComponentCategoryRule
                {
                    ComponentCategoryId = miccr.ComponentCategoryId,
                    MenuItemComponentCategoryRuleId = miccr.MenuItemComponentCategoryRuleId,
                    MenuItemId = miccr.MenuItemId,
                    Rule = _cacheManager.CALSAVOJson.CacheData.Rules.GetItemByRuleId(miccr.RuleRuleId),
                })
                .ToList();
        }
    }
}
