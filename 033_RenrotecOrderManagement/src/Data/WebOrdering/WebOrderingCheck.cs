/*
 * Holds a full check in contract form. It has identifiers for the check, area, location, customer
 * and server, plus money totals, timing fields, guest details and dispatch state. It also holds
 * lists of adjustments, gratuities, order items, payments and memos. Several references carry both
 * a Guid and a nullable external code. Value-typed totals read zero when not supplied.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    using DAL.DTO;
    using DAL.DTO.Payments;
    [Serializable]
    [DataContract]
    public class WebOrderingCheck
    {
        /// <summary>
        /// Nullable, unlike the area, location and customer ids, so a check can be sent without
        /// one.
        /// </summary>
        [DataMember]
        public Guid? CheckId { get; set; }

        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        /// A nullable external code kept alongside the AreaId Guid; location uses the same pairing.
        /// </summary>
        [DataMember]
        public int? AreaExternalCode { get; set; }

        [DataMember]
        public decimal AdjustmentTotal { get; set; }

        [DataMember]
        public decimal Balance { get; set; }

        [DataMember]
        public DateTime? BusinessDate { get; set; }

        /// <summary>
        /// Nullable, so a check can be named by id, by number, or by both.
        /// </summary>
        [DataMember]
        public int? CheckNumber { get; set; }

        [DataMember]
        public DateTime? CloseDateTime { get; set; }

        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public decimal GratuityTaxTotal { get; set; }

        [DataMember]
        public decimal GratuityTotal { get; set; }

        [DataMember]
        public string GuestName { get; set; }

        [DataMember]
        public string GuestPhoneNumber { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public int? LocationExternalCode { get; set; }

        [DataMember]
        public string LocationNumber { get; set; }

        [DataMember]
        public OrderType OrderType { get; set; }

        [DataMember]
        public DateTime? OpenDateTime { get; set; }

        [DataMember]
        public DateTime? PickupTime { get; set; }

        [DataMember]
        public DateTime? PrintDateTime { get; set; }

        [DataMember]
        public DateTime? ScheduledSendToKitchenTime { get; set; }

        [DataMember]
        public Guid? ServerId { get; set; }

        [DataMember]
        public DateTime? SubmitToKitchenTime { get; set; }

        [DataMember]
        public decimal SubTotal { get; set; }

        [DataMember]
        public decimal TaxTotal { get; set; }

        [DataMember]
        public decimal TaxExempt { get; set; }

        [DataMember]
        public decimal TipTotal { get; set; }

        /// <summary>
        /// Total is stored as given; this class does not derive it from SubTotal, TaxTotal, tips or
        /// gratuities.
        /// </summary>
        [DataMember]
        public decimal Total { get; set; }

        /// <summary>
        /// Both timestamps are nullable doubles, and this class enforces no relation between them.
        /// </summary>
        [DataMember]
        public double? UnixTimestamp { get; set; }

        [DataMember]
        public double? MaxUnixTimestamp { get; set; }

        /// <summary>
        /// These lists default to null, since nothing here creates them, so readers must expect
        /// null as well as empty.
        /// </summary>
        [DataMember]
        public List<WebOrderingAdjustment> Adjustments { get; set; }

        [DataMember]
        public List<WebOrderingGratuity> Gratuities { get; set; }

        [DataMember]
        public List<WebOrderingOrderItem> OrderItems { get; set; }

        [DataMember]
        public List<WebOrderingPayment> Payments { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string TableName { get; set; }

        [DataMember]
        public int? GuestCount { get; set; }

        [DataMember]
        public CheckTransactionType TransactionType { get; set; }

        [DataMember]
        public List<string> Memos { get; set; }

        [DataMember]
        public Guid? NSPayDeviceId { get; set; }

        [DataMember]
        public string NSPayLink { get; set; }

        [DataMember]
        public CheckDispatchStatuses DispatchStatuses { get; set; }
   
        /// <summary>
        /// Arrived and Dispatched are plain flags, set independently of DispatchStatuses and
        /// ArrivedText.
        /// </summary>
        [DataMember]
        public bool Arrived { get; set; }

        [DataMember]
        public bool Dispatched { get; set; }

        [DataMember]
        public string ArrivedText { get; set; }
    }
}
