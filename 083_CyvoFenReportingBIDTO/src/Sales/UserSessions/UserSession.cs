/*
 * Session record tying a device, drawer, location and site to the checks, customers, order,
 * payments and audit entries created in it. The constructor pre-creates most collections and child
 * objects so callers can add to them at once; AssignedUsers, Owners, TeamUsers and Order start
 * null. Id, Name, Description, ModifiedBy, CreatedBy and PreAuthorizations carry no DataMember, so
 * DataContractSerializer drops them.
 */
namespace CyvoFen.Reporting.BI.DTO.Sales.UserSessions
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using DataCards.CreditCards;
    using Checks;
    using Customers;
    using OrderItems;
    using Payments;
    using Renrotec.DAL.DTO.Teams;

    [DataContract]
    [Serializable]
    public class UserSession : IUserSession
    {
        /// <summary>
        /// These defaults apply only to objects made with new. DataContractSerializer does not call
        /// constructors, so a deserialized session keeps whatever the payload held, and any list
        /// absent from the payload stays null.
        /// </summary>
        public UserSession()
        {
            CardOnFile = new CreditCardFile();
            Checks = new List<Check>();
            Customers = new List<Customer>();
            AuditLogEntries = new List<AuditLog>();
            PreAuthorizations = new List<Payment>();
            // Starts as a fresh empty Check rather than null, so MasterCheck can be read on a new
            // session without a null test.
            MasterCheck = new Check();
        }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public Guid ReferenceId { get; set; }
        [DataMember]
        public Guid DeviceId { get; set; }
        [DataMember]
        public Guid DrawerId { get; set; }
        [DataMember]
        public Guid LocationId { get; set; }
        /// <summary>
        /// Id, Name and Description have no DataMember, so they exist only in memory and are lost
        /// on a data contract round trip.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public DateTimeOffset ModifiedDate { get; set; }
        public Guid ModifiedBy { get; set; }
        [DataMember]
        public DateTimeOffset CreatedDate { get; set; }
        public Guid CreatedBy { get; set; }
        [DataMember]
        public Guid OriginatingSiteId { get; set; }
        [DataMember]
        public Guid SiteId { get; set; }
        /// <summary>
        /// A plain counter stored with the session; nothing here keeps it in step with
        /// Checks.Count.
        /// </summary>
        [DataMember]
        public int CheckCreatedCount { get; set; }
        [DataMember]
        public int TransactionId { get; set; }
        [DataMember]
        public string CustomerName { get; set; }
        [DataMember]
        public string ExternalReference { get; set; }
        [DataMember]
        public List<Customer> Customers { get; set; }
        [DataMember]
        public bool EnableExpiration { get; set; }
        [DataMember]
        public bool AgeVerified { get; set; }
        [DataMember]
        public bool PaymentCardPreAuthorized { get; set; }
        [DataMember]
        public bool PaymentCashPreAuthorized { get; set; }
        [DataMember]
        public bool PaymentVerified { get; set; }
        [DataMember]
        public int NumberInParty { get; set; }
        [DataMember]
        public Guid AccountId { get; set; }
        [DataMember]
        public Guid ThemeId { get; set; }
        /// <summary>
        /// PartyState, ActiveOrderType and ActiveDestinationType are raw ints, not enums, so any
        /// value fits and no range is checked here.
        /// </summary>
        [DataMember]
        public int PartyState { get; set; }
        [DataMember]
        public int ActiveOrderType { get; set; }
        [DataMember]
        public int ActiveDestinationType { get; set; }
        [DataMember]
        public UserSessionState SessionState { get; set; }

        [DataMember]
        public CreditCardFile CardOnFile { get; set; }
        [DataMember]
        public Order Order { get; set; }
        [DataMember]
        public Check MasterCheck { get; set; }
        [DataMember]
        public List<Guid> AssignedUsers { get; set; }
        [DataMember]
        public List<Guid> Owners { get; set; }
        [DataMember]
        public List<AuditLog> AuditLogEntries { get; set; }
        [DataMember]
        public List<Check> Checks { get; set; }
        /// <summary>
        /// Created in the constructor but not a DataMember, so pre-authorization payments do not
        /// travel with a serialized session.
        /// </summary>
        public List<Payment> PreAuthorizations { get; set; }
        [DataMember]
        public Guid VaultReferenceId { get; set; }
        [DataMember]
        public decimal DepositPaymentTotal { get; set; }
        [DataMember]
        public DateTimeOffset StartTime { get; set; }
        [DataMember]
        public DateTimeOffset EndTime { get; set; }
        [DataMember]
        public Guid SeatedByUserId { get; set; }
        [DataMember]
        public DateTimeOffset SeatedDateTime { get; set; }
        [DataMember]
        public int TeamNumber { get; set; }
        [DataMember]
        public List<TeamUser> TeamUsers { get; set; }
    }
}
