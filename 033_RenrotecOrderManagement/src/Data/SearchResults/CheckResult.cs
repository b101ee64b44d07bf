/*
 * Serializable data-contract record for one check found by a search. It holds the check's
 * identifiers, order type, timestamps, line items, applied payments, money totals and the session
 * it belongs to. Every property is a data member, and CheckPayment derives from it to add user and
 * location fields.
 */
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.CacheManagement;

namespace Renrotec.OrderManagement.Data.SearchResults
{
    [Serializable]
    [DataContract]
    public class CheckResult
    {
        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public Guid? CustomerId { get; set; }

        [DataMember]
        public int CheckNumber { get; set; }

        [DataMember]
        public int OrderType { get; set; }

        /// <summary>
        /// Unlike the other timestamps this one is not nullable, so it reads as DateTime.MinValue
        /// when never set.
        /// </summary>
        [DataMember]
        public DateTime SearchMatchedDateTime { get; set; }

        [DataMember]
        public DateTime? BusinessDate { get; set; }

        [DataMember]
        public DateTime? PickUpTime { get; set; }

        [DataMember]
        public DateTime? PrintDateTime { get; set; }

        [DataMember]
        public DateTime? OpenDateTime { get; set; }

        [DataMember]
        public DateTime? CloseDateTime { get; set; }

        [DataMember]
        public DateTime? ScheduledSendToKitchenTime { get; set; }

        /// <summary>
        /// Inside this namespace OrderItem, Payment and UserSession bind to the SearchResults
        /// classes, not to the same-named imported DAL types, because types in the enclosing
        /// namespace are found first.
        /// </summary>
        [DataMember]
        public List<OrderItem> OrderItems { get; set; }

        [DataMember]
        public List<Payment> AppliedPayments { get; set; }

        [DataMember]
        public decimal TotalTax { get; set; }

        [DataMember]
        public decimal TotalExtendedPrice { get; set; }

        [DataMember]
        public decimal TotalPaymentAmount { get; set; }

        [DataMember]
        public string GuestName { get; set; }

        [DataMember]
        public string Memo { get; set; }

        [DataMember]
        public decimal Tip { get; set; }

        [DataMember]
        public UserSession UserSession { get; set; }

        [DataMember]
        public bool IsTraining { get; set; }
    }
}
