/*
 * Serves one part of the cached menu to web ordering requests, either whole or filtered by a JSON
 * array of ids. A subclass supplies three things: the request type it answers, how to pick its
 * part out of the menu, and which id each entry is matched on. Handle(JToken) reads the menu from
 * the cached menu service on every call, so each request sees whatever that service holds at that
 * moment.
 */
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Services.Menus.Contract;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;
using System.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering
{
    /// <summary>
    /// Base class of the handlers that return one part of the cached menu: the whole part, or only
    /// the entries whose ids the request lists.
    /// </summary>
    public abstract class CachedMenuHandler<T> : IWebOrderHandler<T[]>
    {
        private readonly ICachedMenuService _cachedMenuService;

        protected CachedMenuHandler(ICachedMenuService cachedMenuService)
        {
            _cachedMenuService = cachedMenuService.ThrowIfNull(nameof(cachedMenuService));
        }

        protected abstract string HandlerType { get; }

        protected abstract T[] GetMenuPart(CachedMenu menu);

        protected abstract Guid GetSelectableMenuPartId(T menuPartItem);

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public T[] Handle(JToken token)
        {
            var menuPart = GetMenuPart(_cachedMenuService.GetMenu());
            if (menuPart == null)
            {
                throw new InvalidOperationException(CommonResource.webordering_data_not_found);
            }

            // Only a JSON array is read as an id list; a null token, an object or a scalar leaves
            // selectedIds null, and the whole part is returned.
            var selectedIds = token != null && token.Type == JTokenType.Array ? token.ToObject<Guid[]>() : null;
            // An empty array also returns the whole part. Ids that match no entry are simply
            // absent from the result, so ids [a, x] over entries a and b give [a].
            return selectedIds == null || selectedIds.Length == 0
                ? menuPart
                : menuPart.Where(item => selectedIds.Contains(GetSelectableMenuPartId(item))).ToArray();
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
