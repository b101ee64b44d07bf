/*
 * A payment option with its type given both as a nested object and as a Guid, plus partial-payment
 * and PMS card number settings.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class PaymentOption
    {
        public bool AllowPartialPaymentOfCheck { get; set; }
        public string DefaultPmsCardNumber { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Non-nullable int, so an unset code is 0.
        /// </summary>
        public int ExternalCode { get; set; }
        public int Interface { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public Guid PaymentOptionId { get; set; }
        public PaymentOptionType PaymentOptionType { get; set; }
        public Guid PaymentOptionTypeId { get; set; }
        public bool RequireCaptureOfPmsCardNumber { get; set; }
    }
}
