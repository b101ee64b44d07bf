/*
 * Answers "sites/unavailableitems" by returning the unavailable items currently held by the shared
 * cache manager. It changes nothing, and the request token is not used. The parameterless Handle
 * is not supported and always throws.
 */
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.UnavailableItems;
using UnavailableItems = Renrotec.DAL.DTO.UnavailableItems.UnavailableItems;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteUnavailableItemsHandler : IWebOrderHandler<UnavailableItems>
    {
        private const string HandlerType = "sites/unavailableitems";
        private readonly ICacheManager _cacheManager;

        public SiteUnavailableItemsHandler(ICacheManager cacheManager)
        {
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            // The match is exact and case-sensitive, so only "sites/unavailableitems" is handled.
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            // Only the token overload returns data, so callers must use Handle(JToken).
            throw new NotSupportedException();
        }

        public UnavailableItems Handle(JToken token)
        {
            // Returns null when the cache manager has no unavailable items object. Otherwise it
            // returns its cached data.
            return _cacheManager.UnavailableItems?.CacheData;
        }

        object IWebOrderHandler.Handle(JToken token)
            => Handle(token);
    }
}
