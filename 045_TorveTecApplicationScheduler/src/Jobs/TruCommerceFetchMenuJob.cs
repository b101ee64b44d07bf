/*
 * A Quartz job that copies an external item catalogue into provider menu items. It reads the base
 * address from app settings and checks the service's status endpoint. It then makes sure a
 * provider record named ProviderName exists, pages through the items saving after each page, and
 * finally stamps the provider's last update time. Items are matched by scan code: unknown codes
 * are added and known ones overwritten field by field. DisallowConcurrentExecution keeps runs from
 * overlapping, and any failure is logged rather than rethrown.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json;
using Quartz;
using TorveTec.Application.Scheduler.Extensions;
using TorveTec.Application.Scheduler.Models.TruCommerce;
using TorveTec.Application.Scheduler.Services;
using TorveTec.Infrastructure.Storage.RenrotecOrderEntry;

namespace TorveTec.Application.Scheduler.Jobs
{
    /// <summary>
    /// Pulls the TruCommerce item catalogue, page by page, into the provider menu items, adding new
    /// scan codes and updating known ones. The catalogue address is the TruCommerceUri setting.
    /// </summary>
    [DisallowConcurrentExecution]
    public class TruCommerceFetchMenuJob : IJob
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public const string ProviderName = "TruCommerce";
        /// <summary>
        /// Scan codes, names and linked codes are cut to this many characters before storing.
        /// </summary>
        private const int MaxTextLength = 50;

        public async Task Execute(IJobExecutionContext context)
        {
            var baseUri = ConfigurationManager.AppSettings["TruCommerceUri"];
            // A missing or empty setting ends the run with a warning, not an error.
            if (string.IsNullOrEmpty(baseUri))
            {
                Log.Warn("TruCommerceUri is not set. Menu fetch skipped.");
                return;
            }

            try
            {
                // The base address always ends in exactly one slash, whether the setting has none
                // or several. This makes relative paths such as "status" append to the last
                // segment instead of replacing it.
                using (var httpClient = new HttpClient { BaseAddress = new Uri(baseUri.TrimEnd('/') + "/") })
                using (IMenuProviderService menuProviderService = new MenuProviderService())
                {
                    httpClient.SetHeaders(null);

                    // The status call acts as a reachability check: a non-success status code
                    // throws before any item is touched.
                    var status = await Get<AppStatus>(httpClient, "status").ConfigureAwait(false);
                    Log.InfoFormat("TruCommerce {0} {1} ({2}) at {3}", status.Name, status.Version, status.BuildNumber, status.HostName);

                    // The provider is created on the first run and reused after that.
                    var provider = menuProviderService.GetProvider(ProviderName)
                                   ?? menuProviderService.AddProvider(new Provider { Name = ProviderName });

                    var offset = 0;
                    var fetched = 0;
                    GetItemsResponse page;
                    // Each request starts at offset, and the next offset is the page's reported
                    // offset plus its count. Example: offset 0 returning 100 items with 250
                    // remaining leads to offset 100. An empty page also ends the loop even if
                    // Remaining is still above zero.
                    do
                    {
                        page = await Get<GetItemsResponse>(httpClient, "items?offset=" + offset).ConfigureAwait(false);
                        foreach (var item in page.Items)
                        {
                            SaveItem(menuProviderService, provider, item);
                        }
                        // Changes are saved per page, so an exception on a later page keeps the
                        // pages already saved.
                        await menuProviderService.SaveChangesAsync().ConfigureAwait(false);

                        fetched += page.Items.Count;
                        offset = page.Metadata.Offset + page.Metadata.Count;
                    } while (page.Metadata.Remaining > 0 && page.Items.Count > 0);

                    // The timestamp is set only after every page has been fetched and saved
                    // without error.
                    menuProviderService.SetLastUpdateTimestamp(DateTime.UtcNow, provider.Id);
                    Log.InfoFormat("TruCommerce menu fetch complete: {0} item(s)", fetched);
                }
            }
            catch (Exception ex)
            {
                // The job returns normally even after a failure.
                Log.ErrorFormat("TruCommerce menu fetch failed: {0}", ex);
            }
        }

        /// <summary>
        /// GETs a relative path, throws HttpRequestException on a non-success status, and
        /// deserializes the body with Json.NET.
        /// </summary>
        private static async Task<T> Get<T>(HttpClient httpClient, string path)
        {
            var response = await httpClient.GetAsync(path).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// An item without a scan code is skipped; the effective price gives the prices.
        /// </summary>
        private static void SaveItem(IMenuProviderService menuProviderService, Provider provider, Item item)
        {
            if (string.IsNullOrEmpty(item.UpcEAN))
            {
                Log.WarnFormat("TruCommerce item {0} has no scan code. Skipped.", item.Id);
                return;
            }

            // Every field below is overwritten on each fetch, whether the item is new or already
            // known.
            var menuItem = menuProviderService.GetItem(item.UpcEAN);
            if (menuItem == null)
            {
                menuItem = menuProviderService.AddItem(new ProviderMenuItem { ScanCode = Truncate(item.UpcEAN) });
            }

            // A missing effective price falls back to a new Price, so the price fields take its
            // default values.
            var price = item.EffectivePrice ?? new Price();
            menuItem.ProviderId = provider.Id;
            // The name falls back from Description to ShortDescription to the scan code, then is
            // truncated.
            menuItem.Name = Truncate(item.Description ?? item.ShortDescription ?? item.UpcEAN);
            menuItem.Price = (decimal)price.UnitPrice;
            menuItem.UnitPrice = (decimal)price.UnitPrice;
            menuItem.DealPrice = (decimal)price.DealPrice;
            menuItem.PricingMethod = price.PricingMethod;
            menuItem.PriceMultiple = price.PriceMultiple;
            // A non-zero alcohol or tobacco flag marks the item as needing age verification.
            menuItem.RequireAgeVerification = item.AlcoholFlag != 0 || item.TobaccoFlag != 0;
            menuItem.RequireQuantity = item.QtyRequired;
            menuItem.RequireWeight = item.WeightRequired;
            menuItem.RequirePrice = item.PriceRequired;
            menuItem.IsNotForSale = item.NotForSale;
            menuItem.IsRestricted = item.Restricted;
            menuItem.IsRx = item.RxItem;
            menuItem.IsFuel = item.FuelItem;
            menuItem.DiscountsNotAllowed = item.NoDiscount;
            // An empty linked item is stored as null rather than an empty string.
            menuItem.LinkedItemScanCode = string.IsNullOrEmpty(item.LinkedItem) ? null : Truncate(item.LinkedItem);
            menuItem.Type = item.Type;
            // The whole source item is kept as JSON alongside the mapped fields.
            menuItem.ObjectData = JsonConvert.SerializeObject(item);

            DateTime modified;
            // DateModified is parsed with the invariant culture and adjusted to UTC when it
            // carries an offset. Missing or unparseable text falls back to the current UTC time.
            menuItem.LastModifiedDateTime = DateTime.TryParse(item.DateModified, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out modified)
                ? modified
                : DateTime.UtcNow;
        }

        private static string Truncate(string text)
        {
            // Example: a 60-character description keeps its first 50 characters; shorter text is
            // returned as is.
            return text.Length > MaxTextLength ? text.Substring(0, MaxTextLength) : text;
        }
    }
}
