/*
 * Describes a session for reporting. It carries identifiers for the session, device, location and
 * sites, creation and modification times, and party and customer details. It also holds flags for
 * age and payment checks and a deposit total. It links the card on file, the order, a master check
 * and further checks, owners, assigned users and audit entries. Its lifecycle state comes from
 * UserSessionState.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.Customers;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards.CreditCards;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;

namespace CyvoFen.Reporting.BI.DTO.Sales.UserSessions
{
    public interface IUserSession
    {
        [DataMember]
        Guid SessionId { get; set; }
        [DataMember]
        Guid ReferenceId { get; set; }
        [DataMember]
        Guid DeviceId { get; set; }
        [DataMember]
        Guid LocationId { get; set; }
        /// <summary>
        /// Id, Name, Description, ModifiedBy and CreatedBy carry no [DataMember] marker, unlike the
        /// date fields beside them.
        /// </summary>
        Guid Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        [DataMember]
        DateTimeOffset ModifiedDate { get; set; }
        Guid ModifiedBy { get; set; }
        [DataMember]
        DateTimeOffset CreatedDate { get; set; }
        Guid CreatedBy { get; set; }
        [DataMember]
        Guid OriginatingSiteId { get; set; }
        [DataMember]
        Guid SiteId { get; set; }
        [DataMember]
        int CheckCreatedCount { get; set; }
        [DataMember]
        int TransactionId { get; set; }
        [DataMember]
        string CustomerName { get; set; }
        [DataMember]
        string ExternalReference { get; set; }
        [DataMember]
        List<Customer> Customers { get; set; }
        [DataMember]
        bool EnableExpiration { get; set; }
        [DataMember]
        bool AgeVerified { get; set; }
        /// <summary>
        /// Card and cash pre-authorization are kept as two separate flags.
        /// </summary>
        [DataMember]
        bool PaymentCardPreAuthorized { get; set; }
        [DataMember]
        bool PaymentCashPreAuthorized { get; set; }
        [DataMember]
        bool PaymentVerified { get; set; }
        [DataMember]
        int NumberInParty { get; set; }
        [DataMember]
        Guid AccountId { get; set; }
        [DataMember]
        Guid ThemeId { get; set; }
        /// <summary>
        /// PartyState, ActiveOrderType and ActiveDestinationType are plain ints, and no enum here
        /// limits their values.
        /// </summary>
        [DataMember]
        int PartyState { get; set; }
        [DataMember]
        int ActiveOrderType { get; set; }
        [DataMember]
        int ActiveDestinationType { get; set; }
        [DataMember]
        UserSessionState SessionState { get; set; }
        [DataMember]
        CreditCardFile CardOnFile { get; set; }
        [DataMember]
        Order Order { get; set; }
        /// <summary>
        /// MasterCheck is a single Check, held apart from the Checks list.
        /// </summary>
        [DataMember]
        Check MasterCheck { get; set; }
        [DataMember]
        List<Guid> AssignedUsers { get; set; }
        /// <summary>
        /// Owners and AssignedUsers hold only user identifiers, as Guid lists.
        /// </summary>
        [DataMember]
        List<Guid> Owners { get; set; }
        [DataMember]
        List<AuditLog> AuditLogEntries { get; set; }
        [DataMember]
        List<Check> Checks { get; set; }
        /// <summary>
        /// PreAuthorizations has no [DataMember] marker.
        /// </summary>
        List<Payment> PreAuthorizations { get; set; }
        [DataMember]
        Guid VaultReferenceId { get; set; }
        [DataMember]
        decimal DepositPaymentTotal { get; set; }
        [DataMember]
        DateTimeOffset StartTime { get; set; }
        [DataMember]
        DateTimeOffset EndTime { get; set; }
        [DataMember]
        Guid SeatedByUserId { get; set; }
        [DataMember]
        DateTimeOffset SeatedDateTime { get; set; }
    }
}
