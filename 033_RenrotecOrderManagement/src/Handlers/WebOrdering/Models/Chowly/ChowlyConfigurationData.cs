/*
 * Settings for an external order feed: an on switch and key, nullable default ids for area,
 * payment, fee item and menu, and optional per-platform choices.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    public class ChowlyConfigurationData
    {
        public bool Enabled { get; set; }
        public String APIKey { get; set; }
        public Guid? DefaultAreaId { get; set; }
        public Guid? DefaultPaymentOptionId { get; set; }
        public Guid? DeliveryFeeMenuItemId { get; set; }
        public Guid? DefaultMenuId { get; set; }
        /// <summary>
        /// Null until set; each entry pairs a platform Name with its own optional area and payment
        /// ids.
        /// </summary>
        public List<ChowlyDeliveryPlatform> DeliveryPlatforms { get; set; }
    }
    
    public class ChowlyDeliveryPlatform
    {
        public String Name { get; set; }
        public Guid? AreaId { get; set; }
        public Guid? PaymentOptionId { get; set; }
    }
}
