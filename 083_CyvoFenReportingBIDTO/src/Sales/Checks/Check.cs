/*
 * Serializable snapshot of one sales check. It holds identifiers, stored totals, timestamps and
 * child lists of items, payments, receipts, adjustments, gratuities, taxes and comp card
 * transactions. It implements ICheck and adds TeamCheck. The class holds values only: no code here
 * sums OrderItems into SubTotal or Taxes into TaxTotal, so whoever fills the object must keep
 * those consistent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Checks
{
    [Serializable, DataContract]
    public class Check : ICheck
    {
        /// <summary>
        /// Starts every child list empty so a new Check can be appended to without null checks.
        /// DataContractSerializer does not run constructors, so a deserialized Check whose data
        /// lacks a list holds null there instead.
        /// </summary>
        public Check()
        {
            AppliedPayments = new List<Payments.Payment>();
            OrderItems = new List<OrderItems.OrderItem>();
            Receipts = new List<Receipts.Receipt>();
            CheckAdjustments = new List<Adjustments.OrderAdjustment>();
            CompCardTransactionList = new List<DataCards.GiftCards.GiftCardTransaction>();
            CheckGratuities = new List<CheckGratuity>();
            Taxes = new List<CheckTax>();
        }
        #region Properties

        [DataMember]
        public Guid CheckId { get; set; }
        /// <summary>
        /// ParentCheckId is nullable, unlike CheckId, and nothing in this class ties it to the
        /// IsMaster flag.
        /// </summary>
        [DataMember]
        public Guid? ParentCheckId { get; set; }
        /// <summary>
        /// Both check numbers are nullable, so a check may carry neither.
        /// </summary>
        [DataMember]
        public int? RemoteCheckNumber { get; set; }
        [DataMember]
        public int? CheckNumber { get; set; }
        [DataMember]
        public List<CheckGratuity> CheckGratuities { get; set; }
        [DataMember]
        public bool IsMaster { get; set; }
        [DataMember]
        public decimal ExtendedItemSubTotal { get; set; }
        [DataMember]
        public decimal ExtendedSubTotal { get; set; }
        /// <summary>
        /// TaxTotal, Tax, TaxOwed and TaxForgiven are independent stored values. Taxes below holds
        /// the per-tax breakdown as CheckTax rows.
        /// </summary>
        [DataMember]
        public decimal TaxTotal { get; set; }
        [DataMember]
        public decimal Tax { get; set; }
        [DataMember]
        public decimal TaxOwed { get; set; }
        [DataMember]
        public decimal TaxForgiven { get; set; }

        [DataMember]
        public List<CheckTax> Taxes { get; set; }
        [DataMember]
        public decimal Total { get; set; }
        [DataMember]
        public int PrintCount { get; set; }
        /// <summary>
        /// Every timestamp is a nullable DateTimeOffset, so it keeps its UTC offset and may be
        /// absent. BusinessDate here is a DateTimeOffset, unlike the DateTime used by the labor
        /// records.
        /// </summary>
        [DataMember]
        public DateTimeOffset? BusinessDate { get; set; }
        [DataMember]
        public DateTimeOffset? OpenDateTime { get; set; }
        [DataMember]
        public DateTimeOffset? CloseDateTime { get; set; }
        [DataMember]
        public DateTimeOffset? PrintDateTime { get; set; }
        [DataMember]
        public DateTimeOffset? OrderPlacedDateTime { get; set; }
        [DataMember]
        public Guid DayPartId { get; set; }
        [DataMember]
        public Guid ServerId { get; set; }
        [DataMember]
        public Orders.OrderType OrderType { get; set; }
        [DataMember]
        public string GuestName { get; set; }
        [DataMember]
        public DateTimeOffset? SubmitToKitchenTime { get; set; }
        [DataMember]
        public DateTimeOffset? PickupTime { get; set; }
        /// <summary>
        /// CheckTransactionType aliases share numbers with their base members, so Sale and NewCheck
        /// compare equal.
        /// </summary>
        [DataMember]
        public CheckTransactionType TransactionType { get; set; }
        [DataMember]
        public Guid CreatedFromLocationId { get; set; }
        [DataMember]
        public Guid SourceLocationId { get; set; }
        [DataMember]
        public int NumberInParty { get; set; }
        [DataMember]
        public List<Payments.Payment> AppliedPayments { get; set; }
        [DataMember]
        public List<OrderItems.OrderItem> OrderItems { get; set; }
        [DataMember]
        public List<Receipts.Receipt> Receipts { get; set; }
        [DataMember]
        public List<Adjustments.OrderAdjustment> CheckAdjustments { get; set; }
        [DataMember]
        public Guid? ParentUserSessionId { get; set; }
        [DataMember]
        public List<DataCards.GiftCards.GiftCardTransaction> CompCardTransactionList { get; set; }
        [DataMember]
        public decimal SubTotal { get; set; }
        /// <summary>
        /// TeamCheck is the one property here that ICheck does not declare, so code typed as ICheck
        /// cannot see it.
        /// </summary>
        [DataMember]
        public bool TeamCheck { get; set; }


        #endregion
    }
}
