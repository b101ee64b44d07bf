using System;
using System.Linq;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Menus
{
    /// <summary>
    /// Menu items serving opetion categories handler.
    /// </summary>
    public class MenuItemServingOptionCategoriesHandler : IWebOrderHandler<ServingOptionCategory[]>
    {
        private readonly ICachedMenuService _cachedMenuService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemServingOptionCategoriesHandler" /> class.
        /// </summary>
        /// <param name="cachedMenuService">The cached menu service.</param>
        public MenuItemServingOptionCategoriesHandler(ICachedMenuService cachedMenuService)
        {
            _cachedMenuService = cachedMenuService.ThrowIfNull(nameof(cachedMenuService));
        }

        /// <summary>
        /// Gets a value indicating whether this instance is loggable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is loggable; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoggable => false;

        /// <summary>
        /// Gets a value indicating whether [audit log enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [audit log enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool AuditLogEnabled => false;

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type => "menus/items/servingOptionCategories";

        /// <summary>
        /// Determines whether this instance can handle the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>
        /// <c>true</c> if this instance can handle the specified request; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(WebOrderingRequest request)
        {
            // Matching is exact and case-sensitive, so a request type differing only in letter
            // case is not handled here.
            return string.Equals(Type, request.Type, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Handles this instance.
        /// </summary>
        /// <returns></returns>
        public WOAPIResponse Handle()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Handles the specified token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidOperationException"></exception>
        public ServingOptionCategory[] Handle(JToken token)
        {
            var menuRequest = token.ToObject<MenuItemRequest>();
            if (menuRequest != null)
            {
                var cachedMenuItem = _cachedMenuService.GetMenu();
                // Only the first menu whose MenuId equals the requested one is used; with no
                // cached menu or no match, the lookup yields null and the request ends in the
                // data-not-found error below.
                var menuInfo = cachedMenuItem?.RenrotecMenuConfiguration?.MenuDefinitions?.Menu.FirstOrDefault(menu => Equals(menu.MenuId, menuRequest.MenuId));

                if (menuInfo != null)
                {
                    // Item ids are flattened across every category of the chosen menu, so an item
                    // listed in several categories still matches once; categories without an item
                    // list contribute nothing.
                    var selectedMenuItemId = menuInfo.MenuMenuCategories?.MenuMenuCategory
                        .Where(category => category?.MenuItemCategory?.MenuItemCategoryItems?.MenuItemCategoryItem != null)
                        .SelectMany(category => category?.MenuItemCategory?.MenuItemCategoryItems?.MenuItemCategoryItem?.Select(item => item.MenuItem.MenuItemId))
                        .FirstOrDefault(itemId => Equals(itemId, menuRequest.ItemId));

                    // An item that is not on the requested menu fails here even if it exists in
                    // the global item definitions, so items are only served through a menu that
                    // lists them.
                    if (selectedMenuItemId.HasValue && menuRequest.ItemId == selectedMenuItemId.Value)
                    {
                        // Serving options are collected from every definition sharing the item id
                        // and de-duplicated; for example, two definitions each listing options 5
                        // and 7 give { 5, 7 }.
                        var servingOptionIds = cachedMenuItem?.RenrotecMenuConfiguration?.DataDefinitions?.MenuItems?.MenuItem
                            .Where(item => Equals(item.MenuItemId, selectedMenuItemId.Value))
                            .SelectMany(item => item.MenuItemComponentServingOptions)
                            .Where(servingOption => servingOption.ServingOption != null)
                            .Select(servingOption => servingOption.ServingOption.ServingOptionId).Distinct().ToArray();

                        // Serving options without a category are dropped, and repeated category
                        // ids are collapsed, so each category appears at most once in the result.
                        var servingOptionCategoryIds = cachedMenuItem?.RenrotecMenuConfiguration?.DataDefinitions?.ServingOptions?.ServingOption
                            .Where(servingOption => servingOptionIds.Any(id => Equals(id, servingOption.ServingOptionId)) && servingOption?.ServingOptionCategory != null)
                            .Select(servingOption => servingOption.ServingOptionCategory.ServingOptionCategoryId).Distinct().ToArray();

                        // The result follows the order of the cached category list, not the order
                        // of the item's serving options; an item with options but no categorised
                        // ones returns an empty array.
                        return cachedMenuItem?.RenrotecMenuConfiguration?.DataDefinitions?.ServingOptionCategories?.ServingOptionCategory.Where(servingOptionCategory =>
                        servingOptionCategoryIds.Any(id => Equals(id, servingOptionCategory.ServingOptionCategoryId))).ToArray();
                    }
                }
            }
            // Reached for a null request, an unknown menu, or an item missing from that menu; all
            // three map to the same data-not-found message.
            throw new InvalidOperationException(CommonResource.webordering_data_not_found);
        }

        /// <summary>
        /// Explicit non-generic entry point so the handler can be invoked through the untyped
        /// interface; it forwards to the typed overload.
        /// </summary>
        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
