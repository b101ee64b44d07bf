/*
 * Carries one application configuration record as a plain data object: identity and version
 * fields, payment amounts, password rules, card-matching patterns, tax and gift card limits, and
 * order screen settings. It holds both the ApplicationTypeId key and an ApplicationType reference,
 * and nothing here keeps the two in step. The constructor sets nothing, so ApplicationMessages
 * stays null until assigned.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    public class ApplicationConfiguration
    {
        public ApplicationConfiguration()
        {
        }

        public Guid ApplicationConfigurationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public Guid ApplicationTypeId { get; set; }

        public string Version { get; set; }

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

        public decimal DefaultTaxRate { get; set; }

        public string GiftCardRegex { get; set; }

        /// <summary>
        /// Nullable, unlike DefaultTaxRate, so a missing value stays distinct from zero; the same
        /// holds for GiftCardMaxBalance.
        /// </summary>
        public decimal? GiftCardMaxReloadAmount { get; set; }

        public decimal? GiftCardMaxBalance { get; set; }

        public bool EnableOrderScreenQuantity { get; set; }

        public int PlaceOrderReminderTimeout { get; set; }

        public virtual ApplicationType ApplicationType { get; set; }

        public ICollection<ApplicationMessage> ApplicationMessages { get; set; }
    }
}
