/*
 * Answers "sites/stocklevels" by returning the stock levels currently held by the shared cache
 * manager. It reads only and changes nothing, and the request token is not used. The parameterless
 * Handle is not supported.
 */
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.UnavailableItems;
using StockLevels = Renrotec.DAL.DTO.UnavailableItems.StockLevels;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteStockLevelsHandler : IWebOrderHandler<StockLevels>
    {
        private const string HandlerType = "sites/stocklevels";
        private readonly ICacheManager _cacheManager;

        public SiteStockLevelsHandler(ICacheManager cacheManager)
        {
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            // The match is exact and case-sensitive against "sites/stocklevels".
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            // Callers must use Handle(JToken), because this overload always throws.
            throw new NotSupportedException();
        }

        public StockLevels Handle(JToken token)
        {
            // Returns null when the cache manager has no stock levels object. Otherwise it returns
            // the cached data itself.
            return _cacheManager.StockLevels?.CacheData;
        }

        object IWebOrderHandler.Handle(JToken token)
            => Handle(token);
    }
}
