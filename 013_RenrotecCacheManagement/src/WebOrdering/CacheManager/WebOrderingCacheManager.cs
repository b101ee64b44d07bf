/*
 * Serves parts of the cached web ordering data as strings. Each public getter passes a selector
 * for one field to GetWebOrderingSiteData. That method reads the WebOrderingData object stored
 * under one fixed key from the injected cache manager. It returns null instead of failing when the
 * cache is not readable, when the object is absent, or when the lookup throws.
 */
using System;

using Renrotec.CacheManagement.WebOrdering.CacheData;
using Renrotec.CacheManagement.WebOrdering.CacheManager.Contracts;

namespace Renrotec.CacheManagement.WebOrdering.CacheManager
{
    public class WebOrderingCacheManager : IWebOrderingCacheManager
    {
        private readonly ICacheManager _cacheManager;

        /// <summary>
        /// A null manager is rejected at construction, so the getters never need to check it.
        /// </summary>
        public WebOrderingCacheManager(ICacheManager cacheManager)
        {
            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }

            _cacheManager = cacheManager;
        }

        /// <summary>
        /// The key is the name of the WebOrderingData enum member, and every getter shares it.
        /// </summary>
        private static string WebOrderingMenuCacheKey = CacheMemberType.WebOrderingData.ToString();

        public string GetComps()
        {
            string comps = GetWebOrderingSiteData(WebOrderingMenuCacheKey, (WebOrderingData webOrderingMenuData) => webOrderingMenuData.Comps);

            return comps;
        }

        public string GetDiscounts()
        {
            string discounts = GetWebOrderingSiteData(WebOrderingMenuCacheKey, (WebOrderingData webOrderingMenuData) => webOrderingMenuData.Discounts);

            return discounts;
        }

        public string GetGratuitites()
        {
            string gratuitites = GetWebOrderingSiteData(WebOrderingMenuCacheKey, (WebOrderingData webOrderingMenuData) => webOrderingMenuData.Gratuities);

            return gratuitites;
        }

        public string GetLoyaltyPrograms()
        {
            string loyaltyPrograms = GetWebOrderingSiteData(WebOrderingMenuCacheKey, (WebOrderingData webOrderingMenuData) => webOrderingMenuData.LoyaltyPrograms);

            return loyaltyPrograms;
        }

        public string GetTaxExemptAdjustment()
        {
            string taxExemptAdjustment = GetWebOrderingSiteData(WebOrderingMenuCacheKey, (WebOrderingData webOrderingMenuData) => webOrderingMenuData.TaxExemptAdjustment);

            return taxExemptAdjustment;
        }

        public string GetVoids()
        {
            string voids = GetWebOrderingSiteData(WebOrderingMenuCacheKey, (WebOrderingData webOrderingMenuData) => webOrderingMenuData.Voids);

            return voids;
        }

        public string GetWebOrderingMenu()
        {
            string webOrderingMenu = GetWebOrderingSiteData(WebOrderingMenuCacheKey, (WebOrderingData webOrderingMenuData) => webOrderingMenuData.WebOrderingMenu);

            return webOrderingMenu;
        }

        /// <summary>
        /// Reading is skipped entirely while CacheReadableState is false. The selector runs outside
        /// the try block in GetSafeCachedData, so an exception thrown by it reaches the caller.
        /// </summary>
        private string GetWebOrderingSiteData<T>(string key, Func<T, string> compressedDataFunc)
        {
            if (_cacheManager.CacheReadableState)
            {
                var data = GetSafeCachedData<T>(key);

                if (data != null)
                {
                    return compressedDataFunc(data);
                }
            }

            return null;
        }

        /// <summary>
        /// Turns any exception from GetCachedObject into default(T).
        /// </summary>
        private T GetSafeCachedData<T>(string key)
        {
            try
            {
                return _cacheManager.GetCachedObject<T>(key);
            }
            catch
            {
                return default(T);
            }
        }
    }
}
