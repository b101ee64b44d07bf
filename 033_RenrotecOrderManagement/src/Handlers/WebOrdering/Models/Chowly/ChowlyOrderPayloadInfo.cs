/*
 * Data-contract shape of the order-level details: identifier, timing, service and payment flags,
 * and the money amounts, under snake_case wire names. Every member is either a string or nullable,
 * so anything unset is omitted on output.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    [Serializable]
    [DataContract]
    public class ChowlyOrderPayloadInfo
    {
        [DataMember(Name = "id",
            EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Times are kept as raw strings and nothing here parses them, so their format is whatever
        /// the sender uses.
        /// </summary>
        [DataMember(Name = "expected_at",
            EmitDefaultValue = false)]
        public string ExpectedAt { get; set; }

        [DataMember(Name = "future_at",
            EmitDefaultValue = false)]
        public string FutureAt { get; set; }

        /// <summary>
        /// This is bool? rather than bool because, with EmitDefaultValue=false, a plain false would
        /// be dropped. A nullable false is still written, and only null is omitted.
        /// </summary>
        [DataMember(Name = "is_future",
            EmitDefaultValue = false)]
        public bool? IsFuture { get; set; }

        [DataMember(Name = "pickup_instructions",
            EmitDefaultValue = false)]
        public string PickupInstructions { get; set; }

        [DataMember(Name = "service_type",
            EmitDefaultValue = false)]
        public string ServiceType { get; set; }

        [DataMember(Name = "payment_is_cash",
            EmitDefaultValue = false)]
        public bool? PaymentIsCash { get; set; }

        [DataMember(Name = "tip_payment_is_cash",
            EmitDefaultValue = false)]
        public bool? TipPaymentIsCash { get; set; }

        /// <summary>
        /// The amounts are independent fields, and nothing here checks that total matches subtotal,
        /// delivery charge, tax and tip.
        /// </summary>
        [DataMember(Name = "subtotal",
            EmitDefaultValue = false)]
        public decimal? Subtotal { get; set; }

        [DataMember(Name = "delivery_charge",
            EmitDefaultValue = false)]
        public decimal? DeliveryCharge { get; set; }

        [DataMember(Name = "sales_tax",
            EmitDefaultValue = false)]
        public decimal? SalesTax { get; set; }

        [DataMember(Name = "tax_exempt",
            EmitDefaultValue = false)]
        public bool? TaxExempt { get; set; }

        [DataMember(Name = "tip",
            EmitDefaultValue = false)]
        public decimal? Tip { get; set; }

        [DataMember(Name = "total",
            EmitDefaultValue = false)]
        public decimal? Total { get; set; }
    }
}
