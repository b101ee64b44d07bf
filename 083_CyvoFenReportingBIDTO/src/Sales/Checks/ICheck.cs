/*
 * Contract for a sales check, implemented by Check, listing its identifiers, totals, timestamps
 * and child collections. Code typed against it sees everything Check holds except TeamCheck.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.Receipts;

namespace CyvoFen.Reporting.BI.DTO.Sales.Checks
{
    public interface ICheck
    {
        [DataMember]
        Guid CheckId { get; set; }
        /// <summary>
        /// ParentCheckId is nullable while CheckId is not, and both check numbers below are
        /// nullable too.
        /// </summary>
        [DataMember]
        Guid? ParentCheckId { get; set; }
        [DataMember]
        int? RemoteCheckNumber { get; set; }
        [DataMember]
        int? CheckNumber { get; set; }
        /// <summary>
        /// Collections are settable List properties, so a caller may replace any of them with null.
        /// The Check constructor's empty lists apply only to newly built instances.
        /// </summary>
        [DataMember]
        List<CheckGratuity> CheckGratuities { get; set; }
        [DataMember]
        bool IsMaster { get; set; }
        [DataMember]
        decimal ExtendedItemSubTotal { get; set; }
        [DataMember]
        decimal ExtendedSubTotal { get; set; }
        /// <summary>
        /// The four tax totals are separate values, and Taxes carries the per-tax CheckTax rows;
        /// the interface requires no link between them.
        /// </summary>
        [DataMember]
        decimal TaxTotal { get; set; }
        [DataMember]
        decimal Tax { get; set; }
        [DataMember]
        decimal TaxOwed { get; set; }
        [DataMember]
        decimal TaxForgiven { get; set; }
        [DataMember]
        List<CheckTax> Taxes { get; set; }
        [DataMember]
        decimal Total { get; set; }
        [DataMember]
        int PrintCount { get; set; }
        /// <summary>
        /// Every timestamp is a nullable DateTimeOffset, so each may be missing and carries its own
        /// offset.
        /// </summary>
        [DataMember]
        DateTimeOffset? BusinessDate { get; set; }
        [DataMember]
        DateTimeOffset? OpenDateTime { get; set; }
        [DataMember]
        DateTimeOffset? CloseDateTime { get; set; }
        [DataMember]
        DateTimeOffset? PrintDateTime { get; set; }
        [DataMember]
        DateTimeOffset? OrderPlacedDateTime { get; set; }
        [DataMember]
        Guid DayPartId { get; set; }
        [DataMember]
        Guid ServerId { get; set; }
        [DataMember]
        OrderType OrderType { get; set; }
        [DataMember]
        string GuestName { get; set; }
        [DataMember]
        DateTimeOffset? SubmitToKitchenTime { get; set; }
        [DataMember]
        DateTimeOffset? PickupTime { get; set; }
        /// <summary>
        /// CheckTransactionType has alias names that share numbers with Sale, Refund and Paidout.
        /// </summary>
        [DataMember]
        CheckTransactionType TransactionType { get; set; }
        [DataMember]
        Guid CreatedFromLocationId { get; set; }
        [DataMember]
        Guid SourceLocationId { get; set; }
        [DataMember]
        int NumberInParty { get; set; }
        [DataMember]
        List<Payment> AppliedPayments { get; set; }
        [DataMember]
        List<OrderItems.OrderItem> OrderItems { get; set; }
        [DataMember]
        List<Receipt> Receipts { get; set; }
        /// <summary>
        /// CheckAdjustments is typed to a list of the concrete OrderAdjustment class, not
        /// IOrderAdjustment, so other implementations of that interface cannot be stored here.
        /// </summary>
        [DataMember]
        List<OrderAdjustment> CheckAdjustments { get; set; }
        [DataMember]
        Guid? ParentUserSessionId { get; set; }
        /// <summary>
        /// Holds GiftCardTransaction entries, the same type that OrderAdjustment carries in its
        /// GiftCardTransaction property.
        /// </summary>
        [DataMember]
        List<GiftCardTransaction> CompCardTransactionList { get; set; }
        [DataMember]
        decimal SubTotal { get; set; }
    }
}
