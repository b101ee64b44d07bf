/*
 * Reads web-ordering defaults from the cached CALSAVOJson data held by CacheManager: payment
 * option ids, area ids and the default menu id. Every value is looked up in that cache rather than
 * on the receiving configuration object. The default lookups report a resource error through
 * ThrowIfNull when no entry is flagged default.
 */
using System;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.Configuration;
using CyvoFen.Framework.Core.Extensions;
using System.Linq;

namespace Renrotec.OrderManagement.Extensions
{
    public static class OrderEntryConfigurationExtensions
    {
        /// <summary>
        /// The cache singleton is captured once, when the class is first used.
        /// </summary>
        static readonly CacheManager _cacheManager = CacheManager.Instance;
        public static Guid GetDefaultWebOrderingPaymentOption(this OrderEntryConfiguration _orderEntryConfiguration)
        {
            var webOrderingConfig = _cacheManager.CALSAVOJson.CacheData.WebOrderingPaymentOptions
                                                    .Where(wopo => wopo.IsDefault)
                                                    .FirstOrDefault();

            // With no option flagged IsDefault, the not-set payment option message is reported.
            // With several flagged, the first in cache order wins.
            webOrderingConfig.ThrowIfNull("defaultWebOrderingPaymentOption", CommonResource.webordering_default_payment_option_not_set);
            if (webOrderingConfig == null) { return Guid.Empty; }
            return webOrderingConfig.PaymentOptionId;
        }

        public static Guid[] GetWebOrderingPaymentOptions(this OrderEntryConfiguration _orderEntryConfiguration)
        {
            // Every configured payment option id is returned in cache order, the default included.
            // An empty list gives an empty array.
            var webOrderingConfig = _cacheManager.CALSAVOJson.CacheData.WebOrderingPaymentOptions.Select(wopo => wopo.PaymentOptionId).ToArray();

            return webOrderingConfig;
        }

        public static Guid GetDefaultWebOrderingAreaId(this OrderEntryConfiguration _orderEntryConfiguration)
        {
            var webOrderingConfig = _cacheManager.CALSAVOJson.CacheData.WebOrderingAreas
                                                            .Where(woa => woa.IsDefault)
                                                            .FirstOrDefault();
            // The area lookup follows the same rule as the payment option: the first flagged
            // default wins, and none reports the not-set area message.
            webOrderingConfig.ThrowIfNull("defaultWebOrderingArea", CommonResource.webordering_default_area_not_set);
            if (webOrderingConfig == null) { return Guid.Empty; }
            return webOrderingConfig.AreaId;
        }

        public static Guid[] GetWebOrderingAreas(this OrderEntryConfiguration _orderEntryConfiguration)
        {
            var webOrderingConfig = _cacheManager.CALSAVOJson.CacheData.WebOrderingAreas.Select(woa => woa.AreaId).ToArray();

            return webOrderingConfig;
        }

        public static Guid GetWebOrderingMenuId(this OrderEntryConfiguration _orderEntryConfiguration)
        {
            // Single throws when the DefaultWebOrderingMenuId setting is missing or duplicated,
            // and Guid.Parse throws on a malformed value. GetWebOrderingDefaultMenuId in
            // SystemSettingsExtensions returns Guid.Empty in those cases instead.
            return Guid.Parse(_cacheManager.CALSAVOJson.CacheData.SystemSettings
                    .Where(x => x.Name.Equals("DefaultWebOrderingMenuId")).Single().Value);
        }

    }
}
