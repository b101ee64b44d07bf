/*
 * Handles "sites/publishstocklevels" in three steps. It turns incoming stock counts into adjusted
 * values, hands them to the shared cache manager, and then returns the stock levels the cache
 * holds afterward. Menu items and components go through the same loop, and entries are matched by
 * StockLevelId against the cached data.
 */
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.UnavailableItems;
using StockLevels = Renrotec.DAL.DTO.UnavailableItems.StockLevels;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;
using System.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SitePublishStockLevelsHandler : IWebOrderHandler<StockLevels>
    {
        private const string HandlerType = "sites/publishstocklevels";
        private readonly ICacheManager _cacheManager;

        public SitePublishStockLevelsHandler(ICacheManager cacheManager)
        {
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Only the token overload is supported, so this call always throws.
        /// </summary>
        public WOAPIResponse Handle()
        {
            throw new NotSupportedException();
        }

        public StockLevels Handle(JToken token)
        {
            var stockLevelUpdates = token?.ToObject<StockLevels>();
            var stockLevels = _cacheManager.StockLevels?.CacheData;

            // When the cache holds no stock levels yet, both loops are skipped and the incoming
            // counts are passed on unchanged.
            if (stockLevels != null)
            foreach (var menuItem in stockLevelUpdates.MenuItems)
            {
                foreach (var x in stockLevels.MenuItems.Where(x => x.StockLevelId == menuItem.StockLevelId))
                {
                    // For each cached entry with the same StockLevelId, a negative incoming count
                    // is first treated as 0, and then the cached count is subtracted. For example,
                    // incoming 10 with cached 3 gives 7, and incoming -5 with cached 3 gives -3.
                    // With several matches, the subtraction repeats on the already updated value.
                    menuItem.StockCount = (menuItem.StockCount < 0 ? 0 : menuItem.StockCount) - x.StockCount;
                }
            }
            if (stockLevels != null)
            foreach (var component in stockLevelUpdates.Components)
            {
                foreach (var x in stockLevels.Components.Where(x => x.StockLevelId == component.StockLevelId))
                {
                    component.StockCount = (component.StockCount < 0 ? 0 : component.StockCount) - x.StockCount;
                }
            }

            // The adjusted menu item and component arrays go to the cache manager together with
            // fixed null and boolean arguments.
            _cacheManager.SetStockLevels(null, null, false, stockLevelUpdates.MenuItems, stockLevelUpdates.Components, true, null);

            // The cache is read again after the update, so the result reflects whatever
            // SetStockLevels stored.
            return _cacheManager.StockLevels?.CacheData;
        }

        object IWebOrderHandler.Handle(JToken token)
            => Handle(token);
    }
}
