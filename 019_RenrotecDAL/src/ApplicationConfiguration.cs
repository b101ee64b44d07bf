/*
 * Entity holding one configuration of an application type. Devices and message links hang off it
 * through two collections, which the constructor starts empty so that items can be added to a new
 * row at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Settings shared by the devices running one application: password rules, card patterns, gift card limits and default tax rate.
    /// </summary>
    public class ApplicationConfiguration
    {
        public ApplicationConfiguration()
        {
            this.ApplicationConfigurationApplicationMessages = new HashSet<ApplicationConfigurationApplicationMessage>();
            this.Devices = new HashSet<Device>();
        }

        public System.Guid ApplicationConfigurationId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public System.Guid ApplicationTypeId { get; set; }
        [Column(TypeName = "ntext")]
        public string Version { get; set; }
        /// <summary>
        /// PreAuthAmount and MinPaymentAmount are double, unlike the numeric decimal columns below,
        /// so comparisons on them are subject to floating point rounding.
        /// </summary>
        public double PreAuthAmount { get; set; }
        public double MinPaymentAmount { get; set; }
        /// <summary>
        /// The password rules are stored as plain lengths and flags, and this class enforces none
        /// of them, so the code that validates passwords must read them.
        /// </summary>
        public int PasswordMinLength { get; set; }
        public int PasswordMaxLength { get; set; }
        public bool PasswordMayContainSymbols { get; set; }
        public bool PasswordMayContainSpaces { get; set; }
        public bool PasswordMustContainCapitalLetter { get; set; }
        public bool PasswordMustBeginWithLetter { get; set; }
        public bool PasswordMustContainNumber { get; set; }
        /// <summary>
        /// The card patterns are ntext strings that are not compiled or checked here, so an invalid
        /// pattern only shows up in the code that uses it.
        /// </summary>
        [Column(TypeName = "ntext")]
        public string StaffCardRegex { get; set; }
        [Column(TypeName = "ntext")]
        public string CustomerCardRegex { get; set; }
        [Column(TypeName = "numeric")]
        public decimal DefaultTaxRate { get; set; }
        [Column(TypeName = "ntext")]
        public string GiftCardRegex { get; set; }
        /// <summary>
        /// Both gift card limits are nullable, so either one may be absent for a configuration.
        /// </summary>
        [Column(TypeName = "numeric")]
        public Nullable<decimal> GiftCardMaxReloadAmount { get; set; }
        [Column(TypeName = "numeric")]
        public Nullable<decimal> GiftCardMaxBalance { get; set; }
        public bool EnableOrderScreenQuantity { get; set; }
        public Nullable<int> PlaceOrderReminderTimeout { get; set; }
        public Nullable<bool> IsGuestUIEnabled { get; set; }
        public int WebServiceTimeout { get; set; }
        public bool IsTeamServiceEnabled { get; set; }
        public virtual ICollection<ApplicationConfigurationApplicationMessage> ApplicationConfigurationApplicationMessages { get; set; }
        public virtual ApplicationType ApplicationType { get; set; }
        public virtual ICollection<Device> Devices { get; set; }
    }
}
