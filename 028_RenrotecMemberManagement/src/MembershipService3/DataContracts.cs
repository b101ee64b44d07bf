/*
 * Describes the messages the membership service exchanges as plain property bags: customer records
 * and summaries, a loyalty account whose program enrollments hold dated point expirations, checks
 * whose order items carry program adjustments, and coupon usage and redemption data. The types
 * nest rather than refer to each other by id: Customer holds a LoyaltyAccount, which holds
 * ProgramEnrollment lists, and CouponUsageResult embeds a whole Program. DataContractSerializer
 * finds each type by its contract name and namespace and each member by its property name.
 * Renaming a property or editing a Name or Namespace string therefore breaks the exchange while
 * the C# still compiles. None of the types has logic or shared state.
 */
namespace Renrotec.MemberManagement.MembershipService3 {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    // The data contracts of the MembershipService3 reference that the generated files lack, in the
    // service's XML namespace, with the members IMembership, Mapping and MembershipService use.

    [DataContract(Name="HeaderInfo", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class HeaderInfo {
        /// <summary>
        /// No member sets an Order, so the serializer reads and writes members alphabetically by
        /// name. The alphabetical declarations here match the wire order, and moving a line changes
        /// nothing on the wire.
        /// </summary>
        [DataMember] public int CheckNumber { get; set; }
        [DataMember] public decimal GrossSale { get; set; }
        [DataMember] public Guid TransactionId { get; set; }
        [DataMember] public int TransactionNumber { get; set; }
        [DataMember] public int UserNumber { get; set; }
    }

    [DataContract(Name="EncryptedTrackData", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class EncryptedTrackData {
        [DataMember] public string DeviceSerialNumber { get; set; }
        [DataMember] public string EncryptedMagnePrint { get; set; }
        [DataMember] public string EncryptedTrack1 { get; set; }
        [DataMember] public string EncryptedTrack2 { get; set; }
        [DataMember] public string EncryptedTrack3 { get; set; }
        [DataMember] public string KeySerialNumber { get; set; }
        [DataMember] public string MagnePrintStatus { get; set; }
        [DataMember] public string MaskedCardNumber { get; set; }
    }

    [DataContract(Name="Customer", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class Customer {
        [DataMember] public string AccountNumber { get; set; }
        [DataMember] public string Address1 { get; set; }
        [DataMember] public string Address2 { get; set; }
        /// <summary>
        /// Nullable, so a missing or nil birthday stays null instead of becoming DateTime.MinValue
        /// as a plain DateTime would.
        /// </summary>
        [DataMember] public DateTime? Birthday { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string CurrentTier { get; set; }
        /// <summary>
        /// An absent CustomerId element deserializes to Guid.Empty, not null, so a missing id looks
        /// the same as an empty one.
        /// </summary>
        [DataMember] public Guid CustomerId { get; set; }
        [DataMember] public string EmailAddress { get; set; }
        [DataMember] public string Favorites { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string LastName { get; set; }
        [DataMember] public string LoginName { get; set; }
        /// <summary>
        /// The whole loyalty account travels inside the customer record as a nested element rather
        /// than as a separate lookup.
        /// </summary>
        [DataMember] public LoyaltyAccount LoyaltyAccount { get; set; }
        [DataMember] public string Phone { get; set; }
        [DataMember] public string State { get; set; }
        [DataMember] public string Zip { get; set; }
    }

    [DataContract(Name="CustomerSummary", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class CustomerSummary {
        [DataMember] public string CurrentTier { get; set; }
        [DataMember] public Guid CustomerId { get; set; }
        [DataMember] public string EmailAddress { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string LastName { get; set; }
        [DataMember] public string Phone { get; set; }
    }

    [DataContract(Name="CustomerNotFoundException", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class CustomerNotFoundException {
        /// <summary>
        /// Carries only the id of the customer concerned. The class does not derive from Exception,
        /// so it is message data and never reaches a catch block as an exception.
        /// </summary>
        [DataMember] public Guid CustomerId { get; set; }
    }

    [DataContract(Name="LoyaltyAccount", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class LoyaltyAccount {
        [DataMember] public bool CardIsActive { get; set; }
        [DataMember] public string CardNumber { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
        /// <summary>
        /// Null, not an empty list, when the message has no ProgramEnrollments element, so a loop
        /// over it must handle null.
        /// </summary>
        [DataMember] public List<ProgramEnrollment> ProgramEnrollments { get; set; }
        /// <summary>
        /// Nullable, so an absent balance stays null rather than reading as 0.
        /// </summary>
        [DataMember] public decimal? StoredValueBalance { get; set; }
    }

    [DataContract(Name="ProgramEnrollment", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class ProgramEnrollment {
        /// <summary>
        /// Each entry pairs a date with a point amount.
        /// </summary>
        [DataMember] public List<ProgramEnrollmentExpirationDate> ExpirationDates { get; set; }
        [DataMember] public bool IsSurpriseAndDelight { get; set; }
        [DataMember] public string PointName { get; set; }
        [DataMember] public decimal Points { get; set; }
        [DataMember] public Guid ProgramId { get; set; }

        [DataContract(Name="ProgramEnrollment.ProgramEnrollmentExpirationDate", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
        internal partial class ProgramEnrollmentExpirationDate {
            /// <summary>
            /// The contract name joins the outer class and a dot, so on the wire this type is named
            /// ProgramEnrollment.ProgramEnrollmentExpirationDate, not just its C# class name.
            /// </summary>
            [DataMember] public DateTime Date { get; set; }
            [DataMember] public decimal Points { get; set; }
        }
    }

    [DataContract(Name="Program", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.Domain.Model.Melvavel")]
    internal partial class Program {
        /// <summary>
        /// Program alone uses a different XML namespace from the rest of this file. Its members,
        /// including those under CouponUsageResult.Program, are read in that namespace.
        /// </summary>
        [DataMember] public bool ActivationSupported { get; set; }
        [DataMember] public bool CashoutSupported { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public int ExternalCode { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public Guid ProgramId { get; set; }
        /// <summary>
        /// The element type comes from Renrotec.DAL.DTO.Configuration and is serialized under that
        /// type's own contract name.
        /// </summary>
        [DataMember] public List<Renrotec.DAL.DTO.Configuration.ProgramQualifier> ProgramQualifiers { get; set; }
        /// <summary>
        /// Enums go over the wire by member name, so a name these enums lack fails deserialization
        /// of the whole message.
        /// </summary>
        [DataMember] public ProgramValueType ProgramValueTypeEnum { get; set; }
        [DataMember] public bool ReloadSupported { get; set; }
        [DataMember] public ProgramType Type2Enum { get; set; }
    }

    [DataContract(Name="Check", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class Check {
        [DataMember] public Guid AreaId { get; set; }
        [DataMember] public Guid CheckId { get; set; }
        [DataMember] public int CheckNumber { get; set; }
        [DataMember] public Guid CustomerId { get; set; }
        /// <summary>
        /// The check nests its order items, and each item nests its adjustments, each naming only a
        /// ProgramId.
        /// </summary>
        [DataMember] public List<OrderItem> OrderItems { get; set; }
        [DataMember] public decimal SubTotal { get; set; }
    }

    [DataContract(Name="OrderItem", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class OrderItem {
        /// <summary>
        /// Nullable on the item, while Check.CustomerId is a plain Guid that defaults to
        /// Guid.Empty.
        /// </summary>
        [DataMember] public Guid? CustomerId { get; set; }
        [DataMember] public decimal ExtendedPrice { get; set; }
        [DataMember] public Guid MenuId { get; set; }
        [DataMember] public List<Guid> MenuItemCategories { get; set; }
        [DataMember] public Guid MenuItemId { get; set; }
        [DataMember] public List<OrderAdjustment> OrderItemAdjustments { get; set; }
        [DataMember] public Guid OrderItemId { get; set; }
        /// <summary>
        /// Decimal, so a fractional quantity such as 0.5 passes through unchanged.
        /// </summary>
        [DataMember] public decimal Quantity { get; set; }
        [DataMember] public decimal Tax { get; set; }
    }

    [DataContract(Name="OrderAdjustment", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class OrderAdjustment {
        [DataMember] public Guid ProgramId { get; set; }
    }

    [DataContract(Name="CouponUsageResult", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class CouponUsageResult {
        [DataMember] public int CouponId { get; set; }
        /// <summary>
        /// Error code, message and Result are strings rather than enums, so an unfamiliar value
        /// from the service passes through instead of failing deserialization.
        /// </summary>
        [DataMember] public string ErrorCode { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
        [DataMember] public Program Program { get; set; }
        [DataMember] public string Result { get; set; }
        [DataMember] public int WalletCode { get; set; }
    }

    [DataContract(Name="CouponRedemptionInfo", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal partial class CouponRedemptionInfo {
        /// <summary>
        /// Names the coupon by its integer id, the same kind of id as CouponUsageResult.CouponId.
        /// </summary>
        [DataMember] public int CouponId { get; set; }
        [DataMember] public string PrintedCardNumber { get; set; }
    }
}
