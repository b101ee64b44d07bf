/*
 * Converts cached CALSAVO menu item records into data-layer MenuItem objects or DTO MenuItem2
 * objects, filling related data by querying other collections of the same cache. GetAllItems
 * projects every record with its sales category, taxes, prep categories and location routes.
 * GetSystemGeneratedItems returns a slim projection without any cache lookups. The three single-id
 * lookups filter by MenuItemId, take the first match, and differ in which related collections they
 * attach. A null MenuItemTypeId becomes Guid.Empty wherever that field is set. Cache collections
 * are reached through _cacheManager at call time.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.MenuItems;
using MenuItem = Renrotec.DAL.MenuItem;
using MenuItem2 = Renrotec.DAL.DTO.MenuItems.MenuItem;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MenuItems = MELVAVEL.DTOAdapter.CALSAVOModels.MenuItems;
    /// <summary>
    /// Extension methods that turn cached CALSAVO JSON menu item records into data-layer MenuItem
    /// objects or DTO MenuItem2 objects, pulling related rows from the same cache.
    /// </summary>
    public static class MenuItemExtension
    {
        /// <summary>
        /// Singleton captured at class initialisation. The CALSAVOJson.CacheData path below it is
        /// walked again in every lookup expression.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Unlike the single-id lookups, this runs four cache queries for each record in the list,
        /// so 100 records mean 400 queries. Order and duplicates of the input are kept. Of the
        /// MenuItem projections here, only this one copies IsSystemGenerated and ExternalTaxCodes.
        /// </summary>
        public static List<MenuItem> GetAllItems(this List<MenuItems> menuItems)
        {
            // SalesCategory takes only the first row the sales-category lookup returns, and stays
            // at its default when that lookup yields nothing. Prep categories use the
            // GetItemsByMenuItemId2 variant, which the MenuItem2 projections below do not use.
            return menuItems.Select(mi=> new MenuItem
            {
                MenuItemId = mi.MenuItemId,
                AgeVerificationRequired = mi.AgeVerificationRequired,
                AllowSaveToFavorite = mi.AllowSaveToFavorite,
                BackgroundColor = mi.BackgroundColor,
                ButtonLabel = mi.ButtonLabel,
                Description = mi.Description,
                DisplayOrder = mi.DisplayOrder,
                EndDate = mi.EndDate,
                ExternalCode = mi.ExternalCode,
                IsActive = mi.IsActive,
                IsBYO = mi.IsBYO,
                IsPrepared = mi.IsPrepared,
                IsRefillable = mi.IsRefillable,
                IsSoldByWeight = mi.IsSoldByWeight,
                IsTaxable = mi.IsTaxable,
                MenuItemTypeId = mi.MenuItemTypeId ?? System.Guid.Empty,
                Name = mi.Name,
                NumberOfPlacements = mi.NumberOfPlacements,
                PrepDescription = mi.PrepDescription,
                PrepType = mi.PrepType,
                PrintOnCheck = mi.PrintOnCheck,
                RedemptionCount = mi.RedemptionCount,
                SalesCategoryId = mi.SalesCategoryId,
                StartDate = mi.StartDate,
                TareWeight = mi.TareWeight,
                AllowForWebOrdering = mi.AllowForWebOrdering,
                Barcode =mi.Barcode,
                SalesCategory =_cacheManager.CALSAVOJson.CacheData.SalesCategories.GetItemBySalesCategoryId(mi.SalesCategoryId).FirstOrDefault(),
                MenuItemTaxes = _cacheManager.CALSAVOJson.CacheData.MenuItemTaxes.GetItemsByMenuItemId(mi.MenuItemId), 
                MenuItemPrepCategories = _cacheManager.CALSAVOJson.CacheData.MenuItemPrepCategories.GetItemsByMenuItemId2(mi.MenuItemId),
                SiteMenuItemLocationRoutes = _cacheManager.CALSAVOJson.CacheData.SiteMenuItemLocationRoutes.GetItemsByMenuItemId(mi.MenuItemId),
                CoverCount = mi.CoverCount,
                IsSystemGenerated = mi.IsSystemGenerated,
                ExternalTaxCodes = mi.ExternalTaxCodes
            }).ToList();
        }

        /// <summary>
        /// Returns MenuItem2 objects carrying only six identity and tax fields. An item must be
        /// system-generated, and then it must either be listed in menuItemIds or have
        /// ExternalTaxCodes equal to NOTAX ignoring case. For example, a system-generated item with
        /// code "NoTax" is kept even when its id is absent, while an item with IsSystemGenerated
        /// false is dropped whatever its id. menuItemIds must not be null once any system-generated
        /// item is reached, since Contains is called on it.
        /// </summary>
        public static List<MenuItem2> GetSystemGeneratedItems(this List<MenuItems> menuItems, List<System.Guid> menuItemIds)
        {
            // The menuItemIds check runs before the tax-code comparison, so an id match never
            // reads ExternalTaxCodes. A system-generated item that is not in the list and has null
            // ExternalTaxCodes is skipped. Contains on a List is a linear scan, so cost grows
            // with both list sizes.
            return menuItems.Where(mi => mi.IsSystemGenerated && ( menuItemIds.Contains(mi.MenuItemId) || string.Equals(mi.ExternalTaxCodes, "NOTAX", System.StringComparison.InvariantCultureIgnoreCase))).Select(mi => new MenuItem2
            {
                MenuItemId = mi.MenuItemId,
                ExternalCode = mi.ExternalCode,
                IsActive = mi.IsActive,
                Name = mi.Name,
                IsSystemGenerated = mi.IsSystemGenerated,
                ExternalTaxCodes = mi.ExternalTaxCodes,
            }).ToList();
        }

        /// <summary>
        /// Returns a data-layer MenuItem for one id, attaching category items, location routes and
        /// components (through GetItemsByMenuItemId2). It does not set the sales category, taxes,
        /// prep categories, IsSystemGenerated or ExternalTaxCodes that GetAllItems sets.
        /// FirstOrDefault stops at the first record with the id, so the three cache queries run at
        /// most once. With no match the result is the type's default.
        /// </summary>
        public static MenuItem GetItemByMenuItemId2(this List<MenuItems> menuItems , System.Guid menuItemId)
        {
            return menuItems.Where(mi=>mi.MenuItemId == menuItemId).Select(mi=>new MenuItem
            {
                MenuItemId = mi.MenuItemId,
                AgeVerificationRequired = mi.AgeVerificationRequired,
                AllowSaveToFavorite = mi.AllowSaveToFavorite,
                BackgroundColor = mi.BackgroundColor,
                ButtonLabel = mi.ButtonLabel,
                Description = mi.Description,
                DisplayOrder = mi.DisplayOrder,
                EndDate = mi.EndDate,
                ExternalCode = mi.ExternalCode,
                IsActive = mi.IsActive,
                IsBYO = mi.IsBYO,
                IsPrepared = mi.IsPrepared,
                IsRefillable = mi.IsRefillable,
                IsSoldByWeight = mi.IsSoldByWeight,
                IsTaxable = mi.IsTaxable,
                MenuItemTypeId = mi.MenuItemTypeId ?? System.Guid.Empty,
                Name = mi.Name,
                NumberOfPlacements = mi.NumberOfPlacements,
                PrepDescription = mi.PrepDescription,
                PrepType = mi.PrepType,
                PrintOnCheck = mi.PrintOnCheck,
                RedemptionCount = mi.RedemptionCount,
                SalesCategoryId = mi.SalesCategoryId,
                StartDate = mi.StartDate,
                TareWeight = mi.TareWeight,
                AllowForWebOrdering = mi.AllowForWebOrdering,
                Barcode = mi.Barcode,
                MenuItemCategoryItems = _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryItems.GetItemByMenuItemId(mi.MenuItemId),
                SiteMenuItemLocationRoutes = _cacheManager.CALSAVOJson.CacheData.SiteMenuItemLocationRoutes.GetItemsByMenuItemId(mi.MenuItemId),
                MenuItemComponents = _cacheManager.CALSAVOJson.CacheData.MenuItemComponents.GetItemsByMenuItemId2(mi.MenuItemId),
                CoverCount = mi.CoverCount,

            }).FirstOrDefault();
        }

        /// <summary>
        /// The fullest lookup: besides the scalar fields, it runs up to fourteen cache queries for
        /// the matched record. These cover sales category, type, taxes, prep category, components,
        /// rules, serving options, media, pricing levels and overrides with their junctions, and
        /// promo items. None run when no record has the id, because Select is lazy and
        /// FirstOrDefault then finds nothing.
        /// </summary>
        public static MenuItem2 GetItemByMenuItemId(this List<MenuItems> menuItems , System.Guid menuItemId)
        {
            // SalesCategoryExternalCode is null when the sales-category lookup returns no row,
            // through the ?. operator. Type is chosen in three steps. A null MenuItemTypeId gives
            // 0 without querying. Otherwise the type's ExternalCode is used, and a missing type
            // row or missing code falls back to 0 through ??. The number is then cast to
            // MenuItemType, so a type row with ExternalCode 3 yields (MenuItemType)3.
            return menuItems.Where(mi => mi.MenuItemId == menuItemId)
                .Select(mi => new MenuItem2
                {
                    MenuItemId = mi.MenuItemId,
                    AgeVerificationRequired = mi.AgeVerificationRequired,
                    AllowSaveToFavorite = mi.AllowSaveToFavorite,
                    BackgroundColor = mi.BackgroundColor,
                    Description = mi.Description,
                    DisplayOrder = mi.DisplayOrder,
                    EndDate = mi.EndDate,
                    ExternalCode = mi.ExternalCode,
                    IsActive = mi.IsActive,
                    IsBYO = mi.IsBYO,
                    IsPrepared = mi.IsPrepared,
                    IsRefillable = mi.IsRefillable,
                    IsSoldByWeight = mi.IsSoldByWeight,
                    IsTaxable = mi.IsTaxable,
                    MenuItemTypeId = mi.MenuItemTypeId ?? System.Guid.Empty,
                    Name = mi.Name,
                    NumberOfPlacements = mi.NumberOfPlacements,
                    PrepDescription = mi.PrepDescription,
                    PrepType = mi.PrepType,
                    PrintOnCheck = mi.PrintOnCheck,
                    RedemptionCount = mi.RedemptionCount,
                    SalesCategoryId = mi.SalesCategoryId,
                    StartDate = mi.StartDate,
                    TareWeight = mi.TareWeight,
                    SalesCategoryExternalCode = _cacheManager.CALSAVOJson.CacheData.SalesCategories.GetItemBySalesCategoryId(mi.SalesCategoryId).FirstOrDefault()?.ExternalCode,
                    Type = (Renrotec.DAL.DTO.MenuItemType)( mi.MenuItemTypeId == null ? 0 : _cacheManager.CALSAVOJson.CacheData.MenuItemTypes.GetItemByMenuItemTypeId(mi.MenuItemTypeId)?.ExternalCode ?? 0),
                    Taxes = _cacheManager.CALSAVOJson.CacheData.Taxes.GetItemsByMenuItemId(mi.MenuItemId),
                    PrepCategory = _cacheManager.CALSAVOJson.CacheData.MenuItemPrepCategories.GetItemsByMenuItemId(mi.MenuItemId),
                    MenuItemComponents = _cacheManager.CALSAVOJson.CacheData.MenuItemComponents.GetItemsByMenuItemId(mi.MenuItemId),
                    Components = _cacheManager.CALSAVOJson.CacheData.Components.GetItemsByMenuItemId(mi.MenuItemId),
                    MenuItemComponentCategoryRules = _cacheManager.CALSAVOJson.CacheData.MenuItemComponentCategoryRules.GetItemsByMenuItemId(mi.MenuItemId),
                    MenuItemComponentServingOptions = _cacheManager.CALSAVOJson.CacheData.MenuItemComponentServingOptions.GetItemsByMenuItemId(mi.MenuItemId),
                    MenuItemMediaItems = _cacheManager.CALSAVOJson.CacheData.MenuItemMediaItems.GetItemsByMenuItemId(mi.MenuItemId),
                    PricingLevelJunctions = _cacheManager.CALSAVOJson.CacheData.PricingLevelJunctions.GetItemsByMenuItemId(mi.MenuItemId),
                    PricingLevels = _cacheManager.CALSAVOJson.CacheData.PricingLevels.GetItemsByMenuItemId(mi.MenuItemId),
                    PricingOverrideJunctions = _cacheManager.CALSAVOJson.CacheData.PricingOverrideJunctions.GetItemsByMenuItemId(mi.MenuItemId),
                    PricingOverrides = _cacheManager.CALSAVOJson.CacheData.PricingOverrides.GetItemsByMenuItemId(mi.MenuItemId),
                    PromoItems = _cacheManager.CALSAVOJson.CacheData.PromoItems.GetItemsByMenuItemId(mi.MenuItemId),
                    ButtonLabel = mi.ButtonLabel,
                    Barcode = mi.Barcode,
                    CoverCount = mi.CoverCount
                }).FirstOrDefault();
        }


        /// <summary>
        /// A lighter variant of GetItemByMenuItemId for one id. It copies the same scalar fields
        /// but queries the cache only for prep categories, leaving every other related collection,
        /// SalesCategoryExternalCode and Type unset.
        /// </summary>
        public static MenuItem2 GetItemByMenuItemIdWithPrepCategory(this List<MenuItems> menuItems , System.Guid menuItemId)
        {
            // Only the first record with the id is projected, so the prep-category query runs at
            // most once. With no match the result is the type's default.
            return menuItems.Where(mi => mi.MenuItemId == menuItemId)
                .Select(mi => new MenuItem2
                {
                    MenuItemId = mi.MenuItemId,
                    AgeVerificationRequired = mi.AgeVerificationRequired,
                    AllowSaveToFavorite = mi.AllowSaveToFavorite,
                    BackgroundColor = mi.BackgroundColor,
                    Description = mi.Description,
                    DisplayOrder = mi.DisplayOrder,
                    EndDate = mi.EndDate,
                    ExternalCode = mi.ExternalCode,
                    IsActive = mi.IsActive,
                    IsBYO = mi.IsBYO,
                    IsPrepared = mi.IsPrepared,
                    IsRefillable = mi.IsRefillable,
                    IsSoldByWeight = mi.IsSoldByWeight,
                    IsTaxable = mi.IsTaxable,
                    MenuItemTypeId = mi.MenuItemTypeId ?? System.Guid.Empty,
                    Name = mi.Name,
                    NumberOfPlacements = mi.NumberOfPlacements,
                    PrepDescription = mi.PrepDescription,
                    PrepType = mi.PrepType,
                    PrintOnCheck = mi.PrintOnCheck,
                    RedemptionCount = mi.RedemptionCount,
                    SalesCategoryId = mi.SalesCategoryId,
                    StartDate = mi.StartDate,
                    TareWeight = mi.TareWeight,
                    PrepCategory = _cacheManager.CALSAVOJson.CacheData.MenuItemPrepCategories.GetItemsByMenuItemId(mi.MenuItemId),
                    ButtonLabel = mi.ButtonLabel,
                    Barcode = mi.Barcode,
                    CoverCount = mi.CoverCount
                }).FirstOrDefault();
        }
    }
}
