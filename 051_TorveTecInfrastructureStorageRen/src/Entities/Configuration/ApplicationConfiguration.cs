/*
 * Holds one row of per-application settings: payment amounts, password rules, card number
 * patterns, gift card limits, a default tax rate and an order reminder timeout. It is linked to an
 * ApplicationType both by ApplicationTypeId and by a navigation property.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class ApplicationConfiguration : Entity
    {
        public ApplicationConfiguration()
        {
        }

        public Guid ApplicationConfigurationId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid ApplicationTypeId { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Stored as double, while DefaultTaxRate and the gift card limits are decimal. C# has no
        /// implicit conversion between the two, so any arithmetic that mixes them needs an explicit
        /// cast.
        /// </summary>
        public double PreAuthAmount { get; set; }
        public double MinPaymentAmount { get; set; }
        public int PasswordMinLength { get; set; }
        public int PasswordMaxLength { get; set; }
        public bool PasswordMayContainSymbols { get; set; }
        public bool PasswordMayContainSpaces { get; set; }
        public bool PasswordMustContainCapitalLetter { get; set; }
        public bool PasswordMustBeginWithLetter { get; set; }
        public bool PasswordMustContainNumber { get; set; }

        public string StaffCardRegex { get; set; }
        public string CustomerCardRegex { get; set; }
        public Decimal DefaultTaxRate { get; set; }

        public string GiftCardRegex { get; set; }
        /// <summary>
        /// Nullable, so readers must handle null when no value is stored.
        /// </summary>
        public decimal? GiftCardMaxReloadAmount { get; set; }
        public decimal? GiftCardMaxBalance { get; set; }
        public bool EnableOrderScreenQuantity { get; set; }

        public virtual ApplicationType ApplicationType { get; set; }
        public int? PlaceOrderReminderTimeout { get; set; }
    }
}
