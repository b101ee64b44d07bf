/*
 * Holds one price entry as deserialized by Newtonsoft.Json, with unit, case, quantity limit and
 * deal figures. The same shape serves an item's effective price and its list of regular prices,
 * and through the PromoPrice subclass it also serves its promotions.
 */
using Newtonsoft.Json;

namespace TorveTec.Application.Scheduler.Models.TruCommerce
{
    public class Price
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("priceMultiple")]
        public int PriceMultiple { get; set; }

        [JsonProperty("unitPrice")]
        public double UnitPrice { get; set; }

        [JsonProperty("priceType")]
        public int PriceType { get; set; }

        /// <summary>
        /// Start and end dates stay as the raw JSON strings, and nothing here parses or checks
        /// their format.
        /// </summary>
        [JsonProperty("ipStartDate")]
        public string IpStartDate { get; set; }

        [JsonProperty("ipEndDate")]
        public string IpEndDate { get; set; }

        /// <summary>
        /// Case size and case price are separate fields, and this class derives neither from
        /// UnitPrice.
        /// </summary>
        [JsonProperty("caseSize")]
        public int CaseSize { get; set; }

        [JsonProperty("casePrice")]
        public double CasePrice { get; set; }

        [JsonProperty("minQuantity")]
        public double MinQuantity { get; set; }

        [JsonProperty("limitQuantity")]
        public double LimitQuantity { get; set; }

        [JsonProperty("pricePerPound")]
        public double PricePerPound { get; set; }

        [JsonProperty("temporaryPriceReduction")]
        public double TemporaryPriceReduction { get; set; }

        [JsonProperty("dealPrice")]
        public double DealPrice { get; set; }

        [JsonProperty("promoCode")]
        public int PromoCode { get; set; }

        [JsonProperty("pricingMethod")]
        public int PricingMethod { get; set; }
    }
}
