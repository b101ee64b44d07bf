/*
 * Serves the "sites/menu" request from the web ordering cache. The base handler receives the cache
 * manager, and GetWebOrderData reads the menu string from it. IsValidWebOrderData rejects null,
 * empty or whitespace-only text.
 */
using Renrotec.CacheManagement.WebOrdering.CacheManager.Contracts;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteMenuHandler : WebOrderingDataHandler<string>
    {
        public SiteMenuHandler(IWebOrderingCacheManager webOrderingCacheManager) : base(webOrderingCacheManager)
        {
        }

        protected override string HandlerType => "sites/menu";

        public override string GetWebOrderData(IWebOrderingCacheManager webOrderingCacheManager)
        {
            return webOrderingCacheManager.GetWebOrderingMenu();
        }

        public override bool IsValidWebOrderData(string data)
        {
            return !string.IsNullOrWhiteSpace(data);
        }
    }
}
