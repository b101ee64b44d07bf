/*
 * Groups one application configuration's settings: password rules, card patterns, payment and
 * gift-card limits, tax rate and reminder timeout. It also links to its application type, its
 * messages and the devices that use it. The constructor starts both collections empty, so a new
 * instance can be filled without null checks. No property validates its value.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class ApplicationConfiguration
    {
        /// <summary>
        /// Collections start as empty lists, but a setter can still replace them, including with
        /// null.
        /// </summary>
        public ApplicationConfiguration()
        {
            this.ApplicationConfigurationApplicationMessages = new List<ApplicationConfigurationApplicationMessage>();
            this.Devices = new List<Device>();
        }
    
		public System.Guid ApplicationConfigurationId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public System.Guid ApplicationTypeId { get; set; }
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
		/// <summary>
		/// These regex fields are stored as plain strings; nothing here compiles or tests them.
		/// </summary>
		public string StaffCardRegex { get; set; }
		public string CustomerCardRegex { get; set; }
		public decimal DefaultTaxRate { get; set; }
		public string GiftCardRegex { get; set; }
		public Nullable<decimal> GiftCardMaxReloadAmount { get; set; }
		public Nullable<decimal> GiftCardMaxBalance { get; set; }
		public bool EnableOrderScreenQuantity { get; set; }
		public Nullable<int> PlaceOrderReminderTimeout { get; set; }
	
        public virtual ICollection<ApplicationConfigurationApplicationMessage> ApplicationConfigurationApplicationMessages { get; set; }
        public virtual ApplicationType ApplicationType { get; set; }
        public virtual ICollection<Device> Devices { get; set; }
    }
}
