using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
namespace Renrotec.DAL.DTO.Customer
{
    [Serializable]
    [DataContract]
    public class PartyInfo : Renrotec.DAL.DTO.Interface.ITraining
    {
        /// <summary>
        /// Customers starts empty, but Owners, AssignedUsers, Checks and PreAuthPaymentList stay
        /// null until set.
        /// </summary>
        public PartyInfo()
        {
            LocationId = null;
            this.Customers = new System.Collections.Generic.List<Customer>();
        }

        /// <summary>
        /// Used to pass information to the base server if this session
        /// came from a session or should produce an order in a different
        /// server, either the original server or another base server.  This
        /// tells the base server what to do when it closes the session.
        /// </summary>
        [DataMember]
        public int SessionHandling { get; set; }

        /// <summary>
        /// Several members are public fields rather than properties; the data contract serializes
        /// both, so converting them keeps the wire format.
        /// </summary>
        [DataMember]
        public Boolean IsForeignSession;

        [DataMember]
        public Guid SessionId;

        /// <summary>
        /// Should be zero for a reservation, and a non-zero
        /// number for a walkup that has begun to be seated on
        /// the POS.
        /// </summary>
        [DataMember]
        public int NumberInParty;

        /// <summary>
        /// Used to determine rather or not the Age Verification for
        /// X amount of years should occur.
        /// </summary>
        [DataMember]
        public Boolean AgeVerified;

        [DataMember]
        public Boolean SessionLocked;

        [DataMember]
        public Boolean HasCreditCardOnFile { get; set; }

        [DataMember]
        public Boolean PaymentCardPreAuthorized;
        
        [DataMember]
        public Boolean PaymentCashPreAuthorized;

        [DataMember]
        public Decimal DepositPaymentAmount { get; set; }
        
        [DataMember]
        public Guid DepositVaultReferenceId { get; set; }

        /// <summary>
        /// A single pre-authorized payment, kept next to PreAuthPaymentList; the shown code does
        /// not tie the two together.
        /// </summary>
        [DataMember]
        public Payment PreAuthorizedPayment;

        [DataMember]
        public List<Payment> PreAuthPaymentList;
        
        [DataMember]
        public Boolean PaymentVerified;

        /// <summary>
        /// The location for the Guest that was selected by a kiosk operator
        /// this is used for TableSelection on the client only and syncs with
        /// a Party object
        /// </summary>
        [DataMember]
        public Guid? LocationId;

        /// <summary>
        /// The customers that are a part of this Party/Check/Transaction
        /// but should only hold critical info in this level.  Use the
        /// customer's customerId to lookup their transaction history, etc
        /// </summary>
        [DataMember]
        public List<Customer> Customers { get; set; }
        
        /// <summary>
        /// Used to determine the state of the session,
        /// keyboard number, etc
        /// </summary>
        [DataMember]
        public int PartyState;

        [DataMember]
        public int ActiveOrderType;

        /// <summary>
        /// Used to determine the where the order will be sent
        /// </summary>
        [DataMember]
        public int ActiveDestinationType;

        /// <summary>
        /// Used to determine the transaction type
        /// </summary>
        [DataMember]
        public OrderTransactionType ActiveOrderTransactionType;

        /// <summary>
        /// Used to signify a check that was generated from a reservation
        /// and how the checks are associated through a scheduling server
        /// </summary>
        [DataMember]
        public int ScheduleState;

        /// <summary>
        /// A single customer id held apart from the Customers list; nothing here keeps the two
        /// consistent.
        /// </summary>
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string GuestIdentifier { get; set; }

        [DataMember]
        public string GuestPhoneNumber { get; set; }

        [DataMember]
        public string Memo { get; set; }

        [DataMember]
        public List<Guid> Owners { get; set; }

        [DataMember]
        public List<Guid> AssignedUsers { get; set; }

        [DataMember]
        public Check MasterCheck;

        [DataMember]
        public List<Check> Checks;

        /// <summary>
        /// The order currently being built; its item list is guarded by its own lock, separate from
        /// this object.
        /// </summary>
        [DataMember]
        public Order ActiveOrder;

        [DataMember]
        public UserSessionState SessionState;

        [DataMember]
        public Boolean IsTraining { get; set; }
    }
}
