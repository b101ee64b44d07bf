/*
 * Entity row for a provider's menu item, keyed by an integer Id and found by scan code, with
 * pricing fields and sale-restriction flags.
 */
using System;

namespace Renrotec.DAL.EntityFramework
{
    public class ProviderMenuItem
    {
        //
        // Entity Framework Local Data Model
        //
        public int Id { get; set; }
        public int ProviderId { get; set; }
        public string Name { get; set; }
        public string ScanCode { get; set; }
        public Guid MenuItemId { get; set; }
        public decimal Price { get; set; }
        public bool RequireAgeVerification { get; set; }
        public bool RequireQuantity { get; set; }
        public bool RequireWeight { get; set; }
        public bool RequirePrice { get; set; }
        public bool IsNotForSale { get; set; }
        public bool IsRestricted { get; set; }
        public bool IsRx { get; set; }
        public bool IsFuel { get; set; }
        public bool DiscountsNotAllowed { get; set; }
        /// <summary>
        /// Kept as stored; LinkedItemScanCodeTrimZero gives the form without leading zeros.
        /// </summary>
        public string LinkedItemScanCode { get; set; }

        /// <summary>
        /// Has no setter and is derived on each read: null gives an empty string, and leading zeros
        /// go, so "000123" gives "123" and "000" gives an empty string.
        /// </summary>
        public string LinkedItemScanCodeTrimZero
        {
            get
            {
                return LinkedItemScanCode == null ? String.Empty : LinkedItemScanCode.TrimStart('0');
            }
        }

        public string ObjectData { get; set; }
        public DateTime LastModifiedDateTime { get; set; }
        public int Type { get; set; }

        public Renrotec.DAL.Commons.Enumerators.PricingMethod PricingMethod { get; set; }
        public int PriceMultiple { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal DealPrice { get; set; }
    }
}
