/*
 * Serves the "sites/gratuities" request from the web ordering cache. The base handler receives the
 * cache manager, and GetWebOrderData reads the gratuities string from it. IsValidWebOrderData
 * accepts only text that is not null, empty or whitespace.
 */
using Renrotec.CacheManagement.WebOrdering.CacheManager.Contracts;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteGratuitiesHandler : WebOrderingDataHandler<string>
    {
        public SiteGratuitiesHandler(IWebOrderingCacheManager webOrderingCacheManager) : base(webOrderingCacheManager)
        {
        }

        protected override string HandlerType => "sites/gratuities";

        public override string GetWebOrderData(IWebOrderingCacheManager webOrderingCacheManager)
        {
            return webOrderingCacheManager.GetGratuitites();
        }

        public override bool IsValidWebOrderData(string data)
        {
            return !string.IsNullOrWhiteSpace(data);
        }
    }
}
