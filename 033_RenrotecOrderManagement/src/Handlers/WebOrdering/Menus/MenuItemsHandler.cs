/*
 * Lists every menu item of one menu. The token is read as the menu's Guid, and the configuration
 * from the cached menu service is searched for that MenuId; the items under each of the menu's
 * categories are then flattened into one array. Unlike the membership handlers it keeps its type
 * string in the Type property itself, which CanHandle compares case-sensitively against the
 * request type.
 */
using System;
using System.Linq;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Menus
{
    public class MenuItemsHandler : IWebOrderHandler<MenuItem[]>
    {
        private readonly ICachedMenuService _cachedMenuService;


        public MenuItemsHandler(ICachedMenuService cachedMenuService)
        {
            this._cachedMenuService = cachedMenuService.ThrowIfNull(nameof(cachedMenuService));
        }

        #region IWebOrderHandler Members
        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => "menus/items";

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string
                .Equals(this.Type, request.Type, StringComparison.InvariantCulture);
        }

        public MenuItem[] Handle(JToken token)
        {
            // The token must be a bare Guid value, such as a JSON string holding the id, and not
            // an object that wraps it.
            var menuId = token.ToObject<Guid>();

            // A null anywhere along GetMenu, the configuration or MenuDefinitions leaves menu
            // null, which leads to the not-found exception below.
            var menu = this._cachedMenuService.GetMenu()?.RenrotecMenuConfiguration?.MenuDefinitions?
                                .Menu
                                .FirstOrDefault(menuInfo => Equals(menuInfo.MenuId, menuId));
            if (menu != null)
            {
                // Items come out in category order: categories holding 3 and 2 items give a 5-item
                // array. A category whose item chain is null adds nothing, and a null
                // MenuMenuCategories makes the method return null instead of an array.
                return menu?.MenuMenuCategories?
                    .MenuMenuCategory
                    .SelectMany(
                        menuCategory => menuCategory?
                        .MenuItemCategory?
                        .MenuItemCategoryItems?
                        .MenuItemCategoryItem?
                        .Select(
                            categoryItem => categoryItem.MenuItem) ?? Enumerable.Empty<MenuItem>()).ToArray();
            }
            // An unknown menu id throws InvalidOperationException with the data-not-found message
            // rather than returning an empty array.
            throw new InvalidOperationException(CommonResource.webordering_data_not_found);
        }
        #endregion
        object IWebOrderHandler.Handle(JToken token) => this.Handle(token);
    }
}
