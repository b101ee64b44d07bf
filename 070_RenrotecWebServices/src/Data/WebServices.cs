/*
 * Declares the data contracts the web services exchange for payments, order items, card lookups,
 * table locations, print requests and sales reports. The types hold no logic beyond constructors
 * that set defaults. Every DataMember property is part of the wire format, so renaming or removing
 * one changes what clients see. The payment responses repeat a shared core of identity, status,
 * amount and message fields, and each adds its own extras. Sales reports nest named sections of
 * name-and-value facts.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Payments;
using System.Runtime.Serialization;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Interface;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Result for an item added to a check as a refund: its order item and menu item ids, its tax
    /// amount and whether it is taxable.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AddRefundItemsToCheckResponse
    {
        [DataMember]
        public Guid OrderItemId { get; set; }
        [DataMember]
        public Guid MenuItemId { get; set; }
        [DataMember]
        public decimal Tax { get; set; }
        [DataMember]
        public bool IsTaxable { get; set; }
    }

    /// <summary>
    /// The widest payment result. On top of the shared core it carries the approved tip, the card
    /// number, name, expiration and brand display values, and Offline together with
    /// OfflineQueuedPaymentId.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ApplyPaymentResponse
    {
        [DataMember]
        public Guid PaymentId { get; set; }
        [DataMember]
        public Int32 PaymentNumber { get; set; }
        [DataMember]
        public PaymentType PaymentType { get; set; }
        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }
        [DataMember]
        public string ApprovalCode { get; set; }
        [DataMember]
        public string ReferenceCode { get; set; }
        [DataMember]
        public decimal RequestedAmount { get; set; }
        [DataMember]
        public decimal ApprovedAmount { get; set; }
        [DataMember]
        public decimal ApprovedTipAmount { get; set; }
        [DataMember]
        public decimal Balance { get; set; }
        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public string StatusCode { get; set; }

        [DataMember]
        public string StatusMsg { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public bool Offline { get; set; }

        [DataMember]
        public Guid OfflineQueuedPaymentId { get; set; }

        [DataMember]
        public string CardNumberDisplay { get; set; }

        [DataMember]
        public string CardNameDisplay { get; set; }

        [DataMember]
        public string CardExpirationDisplay { get; set; }

        [DataMember]
        public string CardBrand { get; set; }
    }
    /// <summary>
    /// Same core fields as ApplyPaymentResponse, but without the tip amount, card name, expiration
    /// or brand.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CapturePaymentResponse
    {
        [DataMember]
        public Guid PaymentId { get; set; }
        [DataMember]
        public Int32 PaymentNumber { get; set; }
        [DataMember]
        public PaymentType PaymentType { get; set; }
        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }
        [DataMember]
        public string ApprovalCode { get; set; }
        [DataMember]
        public string ReferenceCode { get; set; }
        [DataMember]
        public decimal RequestedAmount { get; set; }
        [DataMember]
        public decimal ApprovedAmount { get; set; }
        [DataMember]
        public decimal Balance { get; set; }
        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public string StatusCode { get; set; }

        [DataMember]
        public string StatusMsg { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public bool Offline { get; set; }

        [DataMember]
        public Guid OfflineQueuedPaymentId { get; set; }

        [DataMember]
        public string CardNumberDisplay { get; set; }
    }
    /// <summary>
    /// Adds TransactionType to the shared fields. It names the card holder and expiry CardHolder
    /// and Expiration, where ApplyPaymentResponse uses CardNameDisplay and CardExpirationDisplay.
    /// PreAuthorizePaymentResponse inherits all of it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AuthorizePaymentResponse 
    {
        [DataMember]
        public Guid PaymentId { get; set; }
        [DataMember]
        public Int32 PaymentNumber { get; set; }
        [DataMember]
        public PaymentType PaymentType { get; set; }
        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }
        [DataMember]
        public TransactionType TransactionType { get; set; }
        [DataMember]
        public string ApprovalCode { get; set; }
        [DataMember]
        public string ReferenceCode { get; set; }
        [DataMember]
        public decimal RequestedAmount { get; set; }
        [DataMember]
        public decimal ApprovedAmount { get; set; }
        [DataMember]
        public decimal ApprovedTipAmount { get; set; }
        [DataMember]
        public decimal Balance { get; set; }
        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public string StatusCode { get; set; }

        [DataMember]
        public string StatusMsg { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public bool Offline { get; set; }

        [DataMember]
        public Guid OfflineQueuedPaymentId { get; set; }

        [DataMember]
        public string CardNumberDisplay { get; set; }

        [DataMember]
        public string CardHolder { get; set; }

        [DataMember]
        public string Expiration { get; set; }

        [DataMember]
        public string CardBrand { get; set; }
    }

    /// <summary>
    /// Unlike most contracts in this file, it is not marked Serializable.
    /// </summary>
    [DataContract]
    public class CardInformationResponse
    {
        public CardInformationResponse()
        {
            // Local time. This line runs only when the object is built in code, not when
            // DataContractSerializer deserializes it.
            Timestamp = DateTime.Now;
        }

        [DataMember]
        public string CardNumber { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DAL.DTO.DataCards.GiftCards.GiftCard GiftCard { get; set; }

        /// <summary>
        /// No default is set, so ProgramEnrollments is null unless assigned.
        /// </summary>
        [DataMember]
        public List<DAL.DTO.Customer.ProgramEnrollment> ProgramEnrollments { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }
    }

    /// <summary>
    /// Records which order item was expedited, by which user, and for which reason.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExpediteOrderItemResponse
    {
        [DataMember]
        public Guid OrderItemId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public ExpediteReason ExpediteReason { get; set; }

        /// <summary>
        /// Has no default, so an unset value stays DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime RequestedOn { get; set; }
    }

    /// <summary>
    /// Placement of one table location on a layout: X and Y position, rotation and scale, plus
    /// whether it is drawn graphically at all.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LocationConfigurationData
    {
        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public string TableNumber { get; set; }

        [DataMember]
        public int LocationType { get; set; }

        [DataMember]
        public int XPosition { get; set; }

        [DataMember]
        public int YPosition { get; set; }

        [DataMember]
        public int Rotation { get; set; }

        [DataMember]
        public float Scale { get; set; }

        [DataMember]
        public bool IsDisplayedGraphically { get; set; }

        [DataMember]
        public Guid LayoutId { get; set; }

        /// <summary>
        /// No default is set, so AssignedUsers is null unless filled.
        /// </summary>
        [DataMember]
        public List<UserConfigurationData> AssignedUsers { get; set; }

        [DataMember]
        public int AssignedTeam { get; set; }
    }

    /// <summary>
    /// Small user reference used in LocationConfigurationData.AssignedUsers. It also implements
    /// ITraining, so it can be passed wherever that interface is expected.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserConfigurationData : ITraining
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public bool IsTraining { get; set; }
    }

    /// <summary>
    /// Adds no members. It is an AuthorizePaymentResponse under its own data contract name, so
    /// serialized data carries this type's name.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PreAuthorizePaymentResponse : AuthorizePaymentResponse
    {
    }

    /// <summary>
    /// Shares its name with its base class from another namespace, so an unqualified PrintRequest
    /// inside this namespace means this subclass. It adds report filters on top of the base
    /// request.
    /// </summary>
    [DataContract]
    public class PrintRequest : CyvoFen.Core.DTO.Reporting.PrintRequest
    {
        /// <summary>
        /// Both dates are nullable, so a request can leave out either end of the range.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public List<Guid> UserIds { get; set; }

        [DataMember]
        public List<Guid> LocationIds { get; set; }

        [DataMember]
        public List<Guid> LaborCategoryIds { get; set; }

        /// <summary>
        /// Unlike the dates, CashoutId and DrawerId are not nullable and default to Guid.Empty. The
        /// id lists are null unless assigned.
        /// </summary>
        [DataMember]
        public Guid CashoutId { get; set; }

        [DataMember]
        public bool IncludeBreakRecords { get; set; }

        [DataMember]
        public Guid DrawerId { get; set; }
    }

    /// <summary>
    /// Shared core fields plus CardNumberDisplay, with no tip, offline or card brand fields.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RefundPaymentResponse
    {
        [DataMember]
        public Guid PaymentId { get; set; }
        [DataMember]
        public Int32 PaymentNumber { get; set; }
        [DataMember]
        public PaymentType PaymentType { get; set; }
        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }
        [DataMember]
        public string ApprovalCode { get; set; }
        [DataMember]
        public string ReferenceCode { get; set; }
        [DataMember]
        public decimal RequestedAmount { get; set; }
        [DataMember]
        public decimal ApprovedAmount { get; set; }
        [DataMember]
        public decimal Balance { get; set; }
        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public string StatusCode { get; set; }

        [DataMember]
        public string StatusMsg { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string CardNumberDisplay { get; set; }
    }
    /// <summary>
    /// An item's pricing after one of its adjustments is removed. It holds the price fields, the
    /// total tax, the per-tax breakdown in OrderItemTaxes, and the remaining Adjustments list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RemoveOrderItemAdjustmentResponse
    {
        [DataMember]
        public Guid OrderItemId { get; set; }
        [DataMember]
        public Guid MenuItemId { get; set; }
        [DataMember]
        public decimal Tax { get; set; }
        [DataMember]
        public List<OrderItemTax> OrderItemTaxes { get; set; }
        [DataMember]
        public bool IsTaxable { get; set; }
        [DataMember]
        public decimal BasePrice { get; set; }
        [DataMember]
        public decimal Price { get; set; }
        [DataMember]
        public decimal AdjustedPrice { get; set; }
        [DataMember]
        public decimal TaxablePrice { get; set; }
        [DataMember]
        public decimal ExtendedPrice { get; set; }
        [DataMember]
        public List<DAL.DTO.OrderAdjustment> Adjustments { get; set; }
    }

    /// <summary>
    /// Top-level sales report for a range of business dates. It holds overall Statistics plus
    /// Sections, each with its own list of facts.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SalesReportData
    {
        public SalesReportData()
        {
            // Only Statistics starts as an empty list; Sections stays null unless assigned.
            // DataContractSerializer skips this constructor, so a received report whose message
            // has no Statistics member has a null list.
            Statistics = new List<SalesFact>();
        }

        [DataMember]
        public DateTime StartBusinessDate { get; set; }

        [DataMember]
        public DateTime EndBusinessDate { get; set; }

        [DataMember]
        public List<SalesFact> Statistics { get; set; }

        [DataMember]
        public List<Section> Sections { get; set; }
    }

    /// <summary>
    /// A named, described group of facts inside a report. Its Statistics list has no default and is
    /// null unless set.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Section
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<SalesFact> Statistics { get; set; }
    }

    /// <summary>
    /// One named decimal figure. The Statistics lists at both the report and the section level are
    /// built from these pairs.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SalesFact
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Value { get; set; }
    }

    /// <summary>
    /// The smallest payment result: only the shared identity, status, amount and message fields,
    /// with no card display or offline values.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VoidPaymentResponse
    {
        [DataMember]
        public Guid PaymentId { get; set; }
        [DataMember]
        public Int32 PaymentNumber { get; set; }
        [DataMember]
        public PaymentType PaymentType { get; set; }
        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }
        [DataMember]
        public string ApprovalCode { get; set; }
        [DataMember]
        public string ReferenceCode { get; set; }
        [DataMember]
        public decimal RequestedAmount { get; set; }
        [DataMember]
        public decimal ApprovedAmount { get; set; }
        [DataMember]
        public decimal Balance { get; set; }
        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public string StatusCode { get; set; }

        [DataMember]
        public string StatusMsg { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }
    }
}
