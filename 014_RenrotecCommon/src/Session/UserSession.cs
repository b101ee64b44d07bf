/*
 * Holds the state of one point-of-sale user session: its suspense order, master check, split
 * checks, pre-authorizations, owners, team and audit trail. It is marked both as a data contract
 * and as binary-serializable. Create builds a session, Initialize ties a new master check to a
 * freshly generated session id, and SetOwners seeds the system user as the first owner. Check work
 * runs under CheckThreadLock, a lazily created monitor that the owner, assignment and team setters
 * also share, while the suspense order has its own lock. Order items flow from the suspense Order
 * into MasterCheck and between checks through the transfer and move methods, which carry check
 * adjustments along. Sessions combine through CopyFrom and MergeOrderFrom, and Clone makes a deep
 * copy by a binary round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using System.ServiceModel;
using System.IO;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Teams;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Utils;

using log4net;
using Renrotec.Common.Session;
using CyvoFen.OrderEntry.CalculationEngine;

namespace Renrotec.Common.Session
{
	/// <summary>
	/// Details of the user session
	/// </summary>
	[Serializable]
	[DataContract]
	public class UserSession : SessionObject, ITraining, ICloneable
	{
		#region Constructors, singleton access, and thread safing

		/// <summary>
		/// Logging object
		/// </summary>
		private static readonly ILog Log =
				LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Creates an user session.
		/// </summary>
		/// <param name="deviceId">Device id.</param>
		/// <param name="locationId">Location id.</param>
		/// <param name="dayPartId">Day part Id.</param>
		/// <param name="masterCheckNumberAndTransactionId">The master check number and transaction id.</param>
		public static UserSession Create(Guid deviceId, Guid locationId, Guid dayPartId, int masterCheckNumberAndTransactionId)
		{
			// Uses the current business date from ApplicationSettings; the other overload lets a
			// caller supply that date instead.
			return Create(deviceId, locationId, dayPartId, ApplicationSettings.GetCurrentBusinessDate(), masterCheckNumberAndTransactionId);
		}

		/// <summary>
		/// Initialize must run first, since it generates SessionId and the master check. SetOwners
		/// then records the system user as the first owner. The new session has no checks yet, so
		/// SetOwners only adds an OwnerAdded audit entry and fills Owners, and no check ServerId
		/// changes.
		/// </summary>
		public static UserSession Create(Guid deviceId, Guid locationId, Guid dayPartId, NodaTime.LocalDate bd, int masterCheckNumberAndTransactionId)
		{
			var session = new UserSession();
			session.Initialize(deviceId, locationId, dayPartId, bd, masterCheckNumberAndTransactionId);
			session.ActivityTimeout = ApplicationSettings.UserSessionActivityTimeout;
			session.SetOwners(new List<Guid>{SystemSettings.RenrotecSystemUserId});
			return session;
		}

		/// <summary>
		/// The same number serves as both the master check number and the TransactionId. The
		/// business date is stored as local midnight of the given day. SeatedDateTime is set to
		/// DateTime.MinValue, the one value that lets its setter accept the next assignment.
		/// </summary>
		private void Initialize(Guid deviceId, Guid locationId, Guid dayPartId, NodaTime.LocalDate bd, int masterCheckNumberAndTransactionId)
		{
			SessionId = Win32Wrapper.CreateSequentialIdentifier();
			SessionState = UserSessionState.Active;
			DeviceId = deviceId;
			LocationId = locationId;
			// Replaces the master check made by the default constructor with one built from the
			// session id generated just above, so SessionId must be assigned before this line.
			MasterCheck = new Renrotec.DAL.DTO.Payments.Check(SessionId);
			MasterCheck.BusinessDate = ConvertEx.ToDateTimeLocal(bd.AtMidnight());
			MasterCheck.CheckNumber = masterCheckNumberAndTransactionId;
			TransactionId = masterCheckNumberAndTransactionId;
			MasterCheck.CreatedFromLocationId = locationId;
			MasterCheck.SourceLocationId = locationId;
			// Order is read through its lazy getter, so this creates the suspense order if it does
			// not exist yet.
			Order.DayPartId = dayPartId;
			CustomerName = String.Empty;
			CreatedDate = DateTime.Now;
			CreatedBy = Guid.Empty;
			ModifiedDate = DateTime.Now;
			ModifiedBy = Guid.Empty;
			SeatedDateTime = DateTime.MinValue;
			StartTime = DateTime.Now;
			TeamNumber = 0;
			SessionModifiedCount = 0;
		}

		#region ThreadLock properties
		private object m_checkLock = null;
		/// <summary>
		/// Monitor for the check list and for the owner, assignment and team setters. It is created
		/// on first access, so an instance whose field is still null, such as one built without
		/// running the constructor, still gets a lock object.
		/// </summary>
		private object CheckThreadLock
		{
			get
			{
				if (m_checkLock == null)
				{
					m_checkLock = new Object();
				}
				return m_checkLock;
			}
		}

		private object m_orderLock = null;
		/// <summary>
		/// Guards the suspense Order property. It is separate from CheckThreadLock, so order access
		/// and check access do not block each other.
		/// </summary>
		private object OrderThreadLock
		{
			get
			{
				if (m_orderLock == null)
				{
					m_orderLock = new Object();
				}
				return m_orderLock;
			}
		}

		private object m_customerLock = null;
		/// <summary>
		/// Guards lazy creation of the list in the Customers getter.
		/// </summary>
		private object CustomerThreadLock
		{
			get
			{
				if (m_customerLock == null)
				{
					m_customerLock = new Object();
				}
				return m_customerLock;
			}
		}
		#endregion

		[OnDeserializing]
		internal void OnDeserializing(StreamingContext context)
		{
			
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public UserSession()
		{
		    // A master check exists from construction, so members that read MasterCheck directly,
		    // such as IsScheduledOrder, have an object to work with on a new instance; Initialize
		    // later replaces it.
		    MasterCheck = new Renrotec.DAL.DTO.Payments.Check();
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		#endregion

		#region ISessionObject Members

		[DataMember]
		public Guid OriginatingSiteId { get; set; }

		[DataMember]
		public Guid SiteId { get; set; }

		[DataMember]
		public UserSessionHandling SessionHandling { get; set; }

		/// <summary>
		/// Counts the checks present now, read under the check lock; unlike CheckCreatedCount it
		/// drops when checks are removed.
		/// </summary>
		public int CheckCount
		{
			get
			{
				lock (CheckThreadLock)
				{
					return Checks.Count;
				}
			}
		}

		/// <summary>
		/// Incremented each time AddCheck or MergeOrderFrom adds a check. RemoveCheck and
		/// RemoveAllChecks leave it unchanged, so it counts checks ever added rather than checks
		/// present.
		/// </summary>
		private int _checkCreatedCount;
		[DataMember]
		public int CheckCreatedCount
		{
			get
			{
				return _checkCreatedCount;
			}
			set
			{
				_checkCreatedCount = value;
			}
		}

        [DataMember]
        public int TransactionId { get; set; }

		#region Session Values
		/// <summary>
		/// Customer name. 
		/// </summary>
		[Obsolete("Property is being set, and read however it is never exposed to users on the client or printouts.")]
		[DataMember]
		public string CustomerName { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		private string _guestIdentifier;
		[DataMember]
		public string GuestIdentifier
		{
			get
			{
				return _guestIdentifier;
			}
			set
			{
				// Trims surrounding whitespace on assignment and keeps null as null, so "  A12 "
				// is stored as "A12".
				_guestIdentifier = (value != null ? value.Trim() : value);
			}
		}

		private string _guestPhoneNumber;
		[DataMember]
		public string GuestPhoneNumber
		{
			get
			{
				return _guestPhoneNumber;
			}
			set
			{
				// Trimmed on assignment the same way as GuestIdentifier; null stays null.
				_guestPhoneNumber = (value != null ? value.Trim() : value);
			}
		}

		private string _memo;
		[DataMember]
		public string Memo
		{
			get
			{
				return _memo;
			}
			set
			{
				// Trimmed on assignment; null stays null.
				_memo = (value != null ? value.Trim() : value);
			}
		}

		/// <summary>
		/// A reference to a check/order in another system that Renrotec is interfacing.
		/// </summary>
		[DataMember]
		public string ExternalReference { get; set; }

		/// <summary>
		/// Customer Id.
		/// </summary>
		[DataMember]
		public Guid CustomerId { get; set; }

		/// <summary>
		/// Created on demand under CustomerThreadLock in the getter. MergeOrderFrom adds source
		/// customers to it only when their CustomerId is not already present.
		/// </summary>
		private List<Renrotec.DAL.DTO.Customer.Customer> m_customers = null;

		/// <summary>
		/// Customers for which the service has accepted consent
		/// </summary>
		[DataMember]
		public List<Renrotec.DAL.DTO.Customer.Customer> Customers
		{
			get
			{
				lock( CustomerThreadLock )
				{
					if( m_customers == null )
					{
						m_customers = new List<Renrotec.DAL.DTO.Customer.Customer>();
					}
					return m_customers;
				}
			}
			set
			{
				m_customers = value;
			}
		}

		/// <summary>
		/// Idle timeout for an user session.
		/// </summary>
		[DataMember]
		public long ActivityTimeout { get; set; }

		/// <summary>
		/// Specify if expiration is enabled on the user session.
		/// </summary>
		[DataMember]
		public bool EnableExpiration { get; set; }

		/// <summary>
		/// Indicate if the customer in the user session was age verified.
		/// </summary>
		[DataMember]
		public bool AgeVerified { get; set; }

		/// <summary>
		/// Indicate if the user session credit card is preauthorized.
		/// </summary>
		[DataMember]
		public bool PaymentCardPreAuthorized { get; set; }

		/// <summary>
		/// Indicate if the user session cash card is preauthorized.
		/// </summary>
		[DataMember]
		public bool PaymentCashPreAuthorized { get; set; }

		/// <summary>
		/// Indicate if the payment methods are verified.
		/// </summary>
		[DataMember]
		public bool PaymentVerified { get; set; }

		private int _numberInParty;
		[DataMember]
		public int NumberInParty {
			get
			{
				return _numberInParty;
			}
			set
			{
				// Also copied onto the master check when one exists. AddCheck uses the session
				// value for newly built checks, and for added checks whose NumberInParty is 0.
				_numberInParty = value;
				if (masterCheck != null)
					masterCheck.NumberInParty = value;
			}
		}

		/// <summary>
		/// Account Id
		/// </summary>
		[DataMember]
		public Guid AccountId { get; set; }

		/// <summary>
		/// Theme Id
		/// </summary>
		[DataMember]
		public Guid ThemeId { get; set; }

		/// <summary>
		/// Party State
		/// </summary>
		[DataMember]
		public int PartyState { get; set; }

		/// <summary>
		/// Order Type
		/// </summary>
		[DataMember]
		public int ActiveOrderType { get; set; }

		/// <summary>
		/// Destination Type
		/// </summary>
		[DataMember]
		public int ActiveDestinationType { get; set; }

		/// <summary>
		/// State of the session
		/// </summary>
		[DataMember]
		public UserSessionState SessionState { get; set; }

		#endregion Session Values

		#region CardOnFile

		[DataMember]
		public CreditCardFile CardOnFile { get; set; }

		#endregion

		/// <summary>
		/// Property used to keep order list for the user session.
		/// (Aka Suspense List).
		/// </summary>
		private Order m_order = null;
		/// <summary>
		/// Both the getter and the setter take OrderThreadLock. The getter creates an empty Order
		/// on first read, so this property never returns null, even after null was assigned.
		/// </summary>
		[DataMember]
		public Order Order
		{
			get
			{
				lock (OrderThreadLock)
				{
					if (m_order == null)
					{
						m_order = new Order();
					}
					return m_order;
				}
			}
			set
			{
				lock (OrderThreadLock)
				{
					m_order = value;
				}
			}
		}

		/// <summary>
		/// Property used to keep the master check of an user session.
		/// </summary>
		Renrotec.DAL.DTO.Payments.Check masterCheck;
		/// <summary>
		/// Unlike the collections there is no lazy default here. The value comes from the
		/// constructor or Initialize, and several members read it without a null check.
		/// </summary>
		[DataMember]
		public Renrotec.DAL.DTO.Payments.Check MasterCheck
		{
			get
			{
				return this.masterCheck;
			}
			set
			{
				this.masterCheck = value;
			}
		}

		/// <summary>
		/// Property used to keep tracking of assigned users.
		/// </summary>
		private List<Guid> m_assignedUsers = null;
		/// <summary>
		/// Created on first read; SetAssignedUsers replaces its contents after logging additions
		/// and removals.
		/// </summary>
		[DataMember]
		public List<Guid> AssignedUsers
		{
			get
			{
				if (m_assignedUsers == null)
				{
					m_assignedUsers = new List<Guid>();
				}
				return m_assignedUsers;
			}
			set
			{
				m_assignedUsers = value;
			}
		}

		/// <summary>
		/// Property to keep tracking of user session owners.
		/// </summary>
		private List<Guid> m_owners = null;
		/// <summary>
		/// The first entry is what OwnerId reports. SetOwners keeps at least one entry by falling
		/// back to the system user when given an empty list.
		/// </summary>
		[DataMember]
		public List<Guid> Owners
		{
			get
			{
				if (m_owners == null)
				{
					m_owners = new List<Guid>();
				}
				return m_owners;
			}
			set
			{
				m_owners = value;
			}
		}

		private List<AuditLog> m_auditEntries = null;
		/// <summary>
		/// Only appended to in this class: state changes, owner, assignment and team diffs, and
		/// merges each add entries. CopyFrom replaces the list with the source's own list object.
		/// </summary>
		[DataMember]
		public List<AuditLog> AuditLogEntries
		{
			get
			{
				if (m_auditEntries == null)
				{
					m_auditEntries = new List<AuditLog>();
				}
				return m_auditEntries;
			}
			set
			{
				m_auditEntries = value;
			}
		}

		private List<Renrotec.DAL.DTO.Payments.Check> _referenceChecks;
		/// <remarks>NOTE: Reference checks are not lockable and are only to act as extra info being passed around.
		/// NOTE: Do not use ref to a parent, this will cause endless serializing. Pass parent menu item id instead.
		/// </remarks>
		[DataMember]
		public List<Renrotec.DAL.DTO.Payments.Check> ReferenceChecks
		{
			// Shares CheckThreadLock with Checks for its lazy creation.
			get
			{
				lock (this.CheckThreadLock)
				{
					if (_referenceChecks == null)
					{
						_referenceChecks = new List<Renrotec.DAL.DTO.Payments.Check>();
					}
					return _referenceChecks;
				}
			}
			set
			{
				_referenceChecks = value;
			}
		}

		private List<Renrotec.DAL.DTO.Payments.Check> m_checks = null;
		/// <summary>
		/// Property used to keep track of payment for an user session.
		/// </summary>
		[DataMember]
		public List<Renrotec.DAL.DTO.Payments.Check> Checks
		{
			// The getter creates the list under CheckThreadLock and never returns null. The list
			// it returns is the live list, so callers outside this class that enumerate or change
			// it do so without the lock.
			get
			{
				lock (this.CheckThreadLock)
				{
					if (m_checks == null)
					{
						m_checks = new List<Renrotec.DAL.DTO.Payments.Check>();
					}
					return m_checks;
				}
			}
			set
			{
				m_checks = value;
			}
		}

		/// <summary>
		/// Property used to keep track of preauthorizations.
		/// </summary>
		private List<Renrotec.DAL.DTO.Payments.Payment> m_authorizations = null;
		/// <summary>
		/// No lock is taken here. AddAuthorization, RemoveApprovedAuthorization and
		/// UpdateAuthorization rely on Payment equality to find an existing entry.
		/// </summary>
		[DataMember]
		public List<Renrotec.DAL.DTO.Payments.Payment> PreAuthorizations
		{
			get
			{
				if (m_authorizations == null)
				{
					m_authorizations = new List<Renrotec.DAL.DTO.Payments.Payment>();
				}
				return m_authorizations;
			}
			set
			{
				m_authorizations = value;
			}
		}

		/// <summary>
		/// Reference Id generated when an user session is created.
		/// </summary>
		[DataMember]
		public Guid VaultReferenceId { get; set; }

		/// <summary>
		/// Read by HasDeposit, which treats any non-zero value, positive or negative, as a deposit.
		/// </summary>
		[DataMember]
		public decimal DepositPaymentTotal { get; set; }

        /// <summary>
        /// Specifies which team this user session is assigned to.
        /// A value of 0 means the session is unassigned.
        /// </summary>
        [DataMember]
        public int TeamNumber { get; set; }

        /// <summary>
        /// TeamUser equality decides what LogTeamUsersChange reports as added or removed.
        /// </summary>
        List<TeamUser> m_teamUsers = null;
        /// <summary>
        /// Collection of users assigned to the team.
        /// </summary>
        [DataMember]
        public List<TeamUser> TeamUsers
        {
            get
            {
                if (m_teamUsers == null)
                {
                    m_teamUsers = new List<TeamUser>();
                }
                return m_teamUsers;
            }
            set
            {
                m_teamUsers = value;
            }
        }

		/// <summary>
		/// Cash drawer's Identifier.
		/// </summary>
		[DataMember]
		public Guid DrawerId { get; set; }

        /// <summary>
        /// The number of times the session table is modified in the current session.
        /// </summary>
        [DataMember]
        public int? SessionModifiedCount { get; set; }

		/// <summary>
		/// The time stamp that the session was created.
		/// </summary>
		[DataMember]
		public DateTime StartTime { get; set; }

		[DataMember]
		public DateTime EndTime { get; set; }

        /// <summary>
        /// The user who seated the order.
        /// </summary>
        [DataMember]
        public Guid SeatedByUserId { get; set; }

        private DateTime _seatedDateTime;
        /// <summary>
        /// The date/time that the order was seated.
        /// </summary>
        [DataMember]
        public DateTime SeatedDateTime 
        { 
            get
            {
                return _seatedDateTime;
            }
            set
            {
                // The field can be written only once. The setter takes a value only while the
                // field still holds DateTime.MinValue, so the first other value sticks and later
                // assignments are ignored. Assigning DateTime.MinValue leaves it open.
                if(_seatedDateTime == DateTime.MinValue) _seatedDateTime = value;
            }
        }

		#endregion Session Values

		/// <summary>
		/// Get a list of checks associated with a user session.  This
		/// method does not allow client application to modify check item
		/// content at the serve.
		/// </summary>
		/// <returns>A read-only list of checks.</returns>
		public IList<Renrotec.DAL.DTO.Payments.Check> GetReadOnlyCheckList()
		{
			// Copies the current references into a new list under the lock and wraps that list
			// read-only. Checks added or removed afterwards do not show in the snapshot, but its
			// Check objects are the same instances the session holds.
			lock (this.CheckThreadLock)
			{
				List<Renrotec.DAL.DTO.Payments.Check> list = new List<Renrotec.DAL.DTO.Payments.Check>();
				list.AddRange(this.Checks);
				return list.AsReadOnly();
			}
		}

		#region SessionOwnerId

		/// <summary>
		/// Property to get an owner's id of the session.
		/// </summary>
		public Guid OwnerId
		{
			get
			{
				// Owners never returns null from its getter, so the result is the first owner, or
				// Guid.Empty when the list is empty.
				if (this.Owners != null && this.Owners.Any())
				{
					return Owners.First();
				}

				return Guid.Empty;
			}
		}

		#endregion

		[DataMember]
		public bool IsTraining { get; set; }

		public bool HasOpenChecks
		{
			get
			{
				// Works on a snapshot and stops at the first check whose expected total differs
				// from the amount settled on it.
				IList<Renrotec.DAL.DTO.Payments.Check> checks = GetReadOnlyCheckList();
				bool hasOpenChecks = false;

				foreach (Renrotec.DAL.DTO.Payments.Check check in checks)
				{
					// Only completed credit card and cash payments count as paid.
					decimal amountPaid = check.AppliedPayments
                        .Where(p => p.PaymentStatus == AuthorizationStatus.Completed &&
                            (p.TransactionType == TransactionType.CreditCard || p.TransactionType == TransactionType.CashPayment))
						.Sum(p => p.Amount);

					// Adds completed refund payments, skipping those whose parent payment is
					// voided. Refunds are summed with their stored amount, so their sign decides
					// whether they raise or lower the total.
					decimal amountVoided = check.AppliedPayments
                        .Where(appliedPayment => (appliedPayment.ParentPayment == null || appliedPayment.ParentPayment.TransactionStatus != TransactionState.Voided))
                        .ToList()
                        .Where(p => p.PaymentStatus == AuthorizationStatus.Completed && p.TransactionType == TransactionType.Refund)
						.Sum(p => p.Amount);

					decimal totalPaid = amountPaid + amountVoided;
                    decimal totalBalance = check.GetExpectedCheckTotal();

                    // Any difference, over or under, marks the check open. For example, an
                    // expected total of 25.00 with 20.00 in completed card payments and no refunds
                    // gives 20.00 != 25.00, so the property returns true.
                    if (totalBalance != totalPaid)
					{
						hasOpenChecks = true;
                        Log.DebugFormat("Has Open Checks True: CheckId = {0}, Payments = {1}, VoidPayments = {2}, TotalPayments = {3}, balanceDue = {4}",
                                        check.CheckId, amountPaid, amountVoided, totalPaid, totalBalance);
						break;
					}
				}

				return hasOpenChecks;
			}
		}

        public bool HasRemainingBalance
        {
            get
            {
                IList<Renrotec.DAL.DTO.Payments.Check> checks = GetReadOnlyCheckList();

                // Sums completed card, cash and refund payments over every check at once. Refunds
                // are not filtered by their parent payment here as they are in HasOpenChecks.
                decimal totalPaid = checks.Sum(c =>
                                               c.AppliedPayments.Where(p => 
                                                   p.PaymentStatus == AuthorizationStatus.Completed && 
                                                   (p.TransactionType == TransactionType.CreditCard || 
                                                    p.TransactionType == TransactionType.CashPayment || 
                                                    p.TransactionType == TransactionType.Refund))
                                               .Sum(p => p.Amount)
                                    );

                decimal totalBalance = checks.Sum(c => c.GetExpectedCheckTotal());

                // A non-negative total has a remaining balance only while its magnitude exceeds
                // the amount paid, so overpayment reads as false. A negative total needs an exact
                // magnitude match. For example, a total of 50 with 30 paid returns true, and a
                // total of -20 with -20 paid gives a difference of 0 and returns false.
                if (totalBalance >= Convert.ToDecimal(0.0))
                    return (Math.Abs(totalBalance) > Math.Abs(totalPaid));
                else
                    return (Math.Abs(totalBalance) - Math.Abs(totalPaid) != 0);
            }
        }

		public int OrderItemCount
		{
			get
			{
				// Delegates to the suspense Order, which its getter creates if it is missing.
				return Order.GetOrderItemCount();
			}
		}

		public bool HasDepositOnOrder
		{
			get 
			{
				var orderList = this.Order;
				if (orderList != null && orderList.OrderItems != null)
				{
					// Deposit and OtherPayment items on the suspense order both count.
					return orderList.OrderItems.Any(o => o.MenuItemType == MenuItemType.Deposit || o.MenuItemType == MenuItemType.OtherPayment);
				}
				return false;
			}
		}

		public bool HasDeposit
		{
			get
			{
				return this.DepositPaymentTotal != 0;
			}
		}

		/// <summary>
		/// Checks if there is a deposit already present on any of the orders Checks.
		/// </summary>
		public bool HasDepositOnCheck
		{
			get
			{
				if (this.Checks != null)
				{
					// Applies the HasDepositOnOrder rule to items already placed on checks,
					// skipping checks that have no items.
					var checkedChecks = this.Checks.Where(o => o.OrderItems.Any());
					return checkedChecks.Any(check => check.OrderItems.Any(o => o.MenuItemType == MenuItemType.Deposit || o.MenuItemType == MenuItemType.OtherPayment));
				}
				return false;
			}
		}

		public bool IsAdvanceOrderWithoutChecks
		{
			get
			{
				// True only for a master check with a pickup time while the session holds no
				// checks.
				if (this.MasterCheck.PickupTime.HasValue && this.HasChecks == false)
				{
					return true;
				}

				return false;
			}
		}

		public bool HasChecks
		{
			get
			{
				return this.Checks != null && this.Checks.Any();
			}
		}

		/// <summary>
		/// Property to determine if an order item is unsnet.
		/// </summary>
		public bool HasUnsentOrderItems
		{
			get
			{

                // Timer, labor and price override item types never count as unsent, whatever their
                // SentForPrepOn value.
                var excludedMenuItemTypeList = new List<MenuItemType>();
                excludedMenuItemTypeList.Add(MenuItemType.Timer);
                excludedMenuItemTypeList.Add(MenuItemType.LaborEmployee);
                excludedMenuItemTypeList.Add(MenuItemType.LaborMenuItemOffer);
                excludedMenuItemTypeList.Add(MenuItemType.LaborMenuItemUpgrade);
                excludedMenuItemTypeList.Add(MenuItemType.PriceOverride);

				// An item without SentForPrepOn is unsent. The suspense order is searched first,
				// and the checks only when the suspense order has no such item.
				var orderList = this.Order;

				//find an unsent orderItem.
				if (orderList.OrderItems.Any(o => !o.SentForPrepOn.HasValue && !excludedMenuItemTypeList.Contains(o.MenuItemType)))
				{
					return true;
				}

				//if there are found none in the suspence list,
				//then look in our checks for an unsent orderItem.
				if (this.Checks.Any(check => check.OrderItems.Any(o => !o.SentForPrepOn.HasValue && !excludedMenuItemTypeList.Contains(o.MenuItemType))))
				{
					return true;
				}

				return false;

			}
		}

		/// <summary>
		/// Property to determine if we have sent/firestore orders.
		/// </summary>
		public bool HasSentOrderItems
		{
			get
			{
				if (this.Checks != null)
				{
					// An item counts as sent once SentForPrepOn has a value. Only checks are
					// searched; the master check and the suspense order are not consulted.
					return this.Checks.Where(o => o.OrderItems.Any())
									  .Any(check => check.OrderItems.Any(o => o.SentForPrepOn.HasValue));
				}

				return false;
			}
		}

		/// <summary>
		/// Helper to check if the order is scheduled.
		/// </summary>
		public bool IsScheduledOrder
		{
			get
			{
				// Reads the field directly; a SubmitToKitchenTime on the master check marks the
				// order as scheduled.
				return this.masterCheck.SubmitToKitchenTime.HasValue;
			}
		}

		#region SetOwners, PartyState and RemainingTimer

		/// <summary>
		/// A null list changes nothing. An empty list leaves the system user as the sole owner.
		/// Otherwise the given users replace the owners in their given order, so the first one
		/// becomes OwnerId.
		/// </summary>
		public void SetOwners(IList<Guid> users)
		{
			if (users == null)
			{
				return;
			}

			// Logging must run before Owners.Clear, because LogOwnershipChange compares the new
			// list with the current owners. With an empty list every current owner is logged as
			// removed, and the system user that replaces them is not logged as added.
			lock (CheckThreadLock)
			{
				// log the partition action.
				this.LogOwnershipChange(users);

				this.Owners.Clear();

				//if we don't have any users,
				//add our system user.
				if (users.Count() == 0)
				{
					Owners.Add(SystemSettings.RenrotecSystemUserId);
				}
				else
				{
					Owners.AddRange(users);
				}


				//now update all the checks with this users, but ONLY if the session has
				//actually added checks. 
				//  a) Transfer check actions the server picks a new OurOwnerId, do NOT want to use that
				//  b) Even commit action (Saving an order) the server picks a new OurOwnerId, do NOT want to use that
				if (users.Any() && Checks != null)
				{

					// ServerId changes only when at least one non-Timer check exists. In that case
					// the master check and each non-Timer check get the first user, while Timer
					// checks keep their server.
					if (Checks.Any(o => o.TransactionType != CheckTransactionType.Timer))
					{
						MasterCheck.ServerId = users.First();

						//PK-7079
						foreach (var c in Checks.Where(o => o.TransactionType != CheckTransactionType.Timer))
						{
							c.ServerId = users.First();
							Renrotec.Common.Session.UserSession.Log.DebugFormat("set check.ServerId = {0} for check : {1}", c.ServerId, c.CheckNumber != null ? c.CheckNumber.ToString() : "null");
						}
					}

				}

			}
		}

		/// <summary>
		/// Null is ignored. Otherwise the change is logged against the current list before that
		/// list is replaced under the check lock.
		/// </summary>
		public void SetAssignedUsers(ICollection<Guid> users)
		{
			if (users == null)
			{
				return;
			}

			IList<Guid> userList = users is IList<Guid> ? (IList<Guid>)users : users.ToList();

			lock (CheckThreadLock)
			{
				// Log the partition action.
				LogAssignedUsersChange(users);

				AssignedUsers.Clear();
				AssignedUsers.AddRange(users);
			}
		}

        public void SetAssignedTeam(int teamNumber)
		{
            // Zero is ignored, so this method only assigns a team and never clears an existing
            // assignment.
            if (teamNumber == 0)
            {
				return;
			}

			lock (CheckThreadLock)
			{
                TeamNumber = teamNumber;
			}
		}

		/// <summary>
		/// Sets the team users for the user session.
		/// </summary>
		/// <param name="users">Team users of the user session.</param>
        public void SetTeamUsers(IList<TeamUser> users)
        {
            // Null is ignored. The diff is logged before the list is replaced, in the same order
            // SetOwners and SetAssignedUsers use.
            if (users == null)
            {
                return;
            }

            lock (CheckThreadLock)
            {
                LogTeamUsersChange(users);

                TeamUsers.Clear();
                TeamUsers.AddRange(users);
            }
        }

		/// <summary>
		/// Changes the session state.
		/// </summary>
		/// <param name="userId">User Id.</param>
		/// <param name="state">User Session State.</param>
		public void ChangeSessionState(Guid userId, UserSessionState state)
		{
			// Setting the current state again adds no audit entry.
			if (SessionState == state)
				return;

			//log the state change
			var type = ActivityType.Reopened;
			// Reopened is the fallback for states not listed. Active maps to Reopened only when
			// leaving Deactive and to Activated otherwise, so this switch must read SessionState
			// before it is overwritten at the end.
			switch (state)
			{
				case UserSessionState.Scheduled:
					type = ActivityType.Scheduled;
					break;
				case UserSessionState.Active:
					if (SessionState == UserSessionState.Deactive)
						type = ActivityType.Reopened;
					else
						type = ActivityType.Activated;
					break;
				case UserSessionState.Deactive:
					type = ActivityType.Archived;
					break;
				default:
					break;
			}

			AuditLogEntries.Add(new AuditLog
			{
				AuditLogId = Win32Wrapper.CreateSequentialIdentifier(),
				UserId = userId,
				Timestamp = DateTime.Now,
				ActivityType = type
			});

			// Deactivating also resets SessionHandling to Standard.
			if (state == UserSessionState.Deactive)
			{
				SessionHandling = UserSessionHandling.Standard;
			}

			SessionState = state;
		}

		/// <summary>
		/// Compares the incoming list with AssignedUsers in both directions. Users only in the new
		/// list get OwnerAdded, users only in the current list get OwnerRemoved, and users in both
		/// get nothing. For example, current {A, B} and new {B, C} log C as added and A as removed.
		/// </summary>
		private void LogAssignedUsersChange(ICollection<Guid> users)
		{
			foreach (var user in users)
			{
				if (!AssignedUsers.Contains(user))
				{
					AuditLogEntries.Add(new AuditLog
					{
						AuditLogId = Win32Wrapper.CreateSequentialIdentifier(),
						UserId = user,
						Timestamp = DateTime.Now,
						ActivityType = ActivityType.OwnerAdded
					});
				}
			}

			foreach (var user in AssignedUsers)
			{
				if (!users.Contains(user))
				{
					AuditLogEntries.Add(new AuditLog
					{
						AuditLogId = Win32Wrapper.CreateSequentialIdentifier(),
						UserId = user,
						Timestamp = DateTime.Now,
						ActivityType = ActivityType.OwnerRemoved
					});
				}
			}
		}


		/// <summary>
		/// Performs the same two-way diff as LogAssignedUsersChange, but against Owners.
		/// </summary>
		private void LogOwnershipChange(ICollection<Guid> users)
		{
			foreach (var user in users)
			{
				if (!Owners.Contains(user))
				{
					AuditLogEntries.Add(new AuditLog
					{
						AuditLogId = Win32Wrapper.CreateSequentialIdentifier(),
						UserId = user,
						Timestamp = DateTime.Now,
						ActivityType = ActivityType.OwnerAdded
					});
				}
			}

			foreach (var user in Owners)
			{
				if (!users.Contains(user))
				{
					AuditLogEntries.Add(new AuditLog
					{
						AuditLogId = Win32Wrapper.CreateSequentialIdentifier(),
						UserId = user,
						Timestamp = DateTime.Now,
						ActivityType = ActivityType.OwnerRemoved
					});
				}
			}
		}

		/// <summary>
		/// Performs a two-way diff by TeamUser equality. Each entry carries the team user's UserId
		/// with TeamUserAdded or TeamUserRemoved.
		/// </summary>
		private void LogTeamUsersChange(ICollection<TeamUser> users)
		{
			foreach (var user in users)
			{
				if (!TeamUsers.Contains(user))
				{
					AuditLogEntries.Add(new AuditLog
					{
						AuditLogId = Win32Wrapper.CreateSequentialIdentifier(),
						UserId = user.UserId,
						Timestamp = DateTime.Now,
						ActivityType = ActivityType.TeamUserAdded
					});
				}
			}

			foreach (var user in TeamUsers)
			{
				if (!users.Contains(user))
				{
					AuditLogEntries.Add(new AuditLog
					{
						AuditLogId = Win32Wrapper.CreateSequentialIdentifier(),
						UserId = user.UserId,
						Timestamp = DateTime.Now,
						ActivityType = ActivityType.TeamUserRemoved
					});
				}
			}
		}

		#endregion

		#region ICheckController methods

		/// <summary>
		/// Returns false when no check has the id or when IsEditable rejects the device; otherwise
		/// sets Locked and returns true.
		/// </summary>
		public bool LockCheck(Guid checkId, Guid deviceId)
		{
			bool isLocked = false;
			lock (CheckThreadLock)
			{
				Renrotec.DAL.DTO.Payments.Check check = Checks.Where(c => c.CheckId == checkId).FirstOrDefault();
				if (check != null && check.IsEditable(deviceId))
				{
					check.Locked = true;
					isLocked = true;
				}
			}
			return isLocked;
		}

		/// <summary>
		/// Uses the same gate as LockCheck: the device must pass IsEditable for the lock to be
		/// cleared.
		/// </summary>
		public bool ReleaseCheckLock(Guid checkId, Guid deviceId)
		{
			lock (CheckThreadLock)
			{
				bool isLockReleased = false;
				Renrotec.DAL.DTO.Payments.Check check = Checks.Where(c => c.CheckId == checkId).FirstOrDefault();
				if (check != null && check.IsEditable(deviceId))
				{
					check.Locked = false;
					isLockReleased = true;
				}
				return isLockReleased;
			}
		}

		/// <summary>
		/// Builds a check stamped with the session location, party size, session id and current
		/// time. It is added only if no equal check is present; a duplicate returns false and
		/// leaves CheckCreatedCount unchanged.
		/// </summary>
		public bool AddCheck(Guid deviceId, Guid checkId, int checkNumber, OrderType type, CheckTransactionType tx)
		{
			lock (CheckThreadLock)
			{
				bool isNewCheck = false;
				Renrotec.DAL.DTO.Payments.Check newcheck = new Renrotec.DAL.DTO.Payments.Check
				{
					CheckId = checkId,
					SourceLocationId = LocationId,
					CreatedFromLocationId = LocationId,
					CheckNumber = checkNumber,
					DeviceId = deviceId,
					OrderType = type,
					TransactionType = tx,
                    NumberInParty = this.NumberInParty,
                    OpenDateTime = DateTime.Now,
                    BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(),
                    ParentUserSessionId = this.SessionId
				};

				if (!Checks.Contains(newcheck))
				{
					Checks.Add(newcheck);
					CheckCreatedCount += 1;

					isNewCheck = true;
				}

				return isNewCheck;
			}
		}

		public bool AddCheck(Guid deviceId, Renrotec.DAL.DTO.Payments.Check check)
		{
			// DeviceId is set only after a successful add, so a check equal to one already present
			// is left untouched.
			bool added = AddCheck(check);
			if (added)
			{
				check.DeviceId = deviceId;
			}
			return added;
		}

		/// <summary>
		/// Fills only unset fields before adding: a NumberInParty of 0, empty location ids, and a
		/// missing open time or business date. Values the caller already set are kept. A check
		/// equal to one already present is neither added nor modified.
		/// </summary>
		public bool AddCheck(Renrotec.DAL.DTO.Payments.Check check)
		{
			lock (CheckThreadLock)
			{
				bool isNewCheck = false;
				if (!Checks.Contains(check))
				{
					if(check.NumberInParty==0){
						check.NumberInParty = this.NumberInParty;
					}

					if(check.SourceLocationId == Guid.Empty){
						check.SourceLocationId = LocationId;
					}

					if(check.CreatedFromLocationId == Guid.Empty){
						check.CreatedFromLocationId = LocationId;
					}

					if (!check.OpenDateTime.HasValue)
					{
					    check.OpenDateTime = DateTime.Now;
					}

					if(!check.BusinessDate.HasValue)
					{
                        check.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
					}

					Checks.Add(check);
					CheckCreatedCount += 1;

					isNewCheck = true;
				}

				return isNewCheck;
			}
		}

		/// <summary>
		/// Remove a check
		/// </summary>
		/// <param name="deviceId">Device's identifier</param>
		/// <param name="checkId">Check's identifier</param>
		/// <returns>true if successful otherwise false</returns>
		public bool RemoveCheck(Guid deviceId, Guid checkId)
		{
			lock (CheckThreadLock)
			{
				bool checkRemoved = false;
				// Finds the stored check through Check equality, using a probe that carries only
				// the check id and the device id, then removes the stored instance that equals it.
				Renrotec.DAL.DTO.Payments.Check check = new Renrotec.DAL.DTO.Payments.Check { CheckId = checkId, DeviceId = deviceId };

				if (Checks.Contains(check))
				{
					Checks.Remove(check);

					checkRemoved = true;
				}

				return checkRemoved;
			}
		}

		public bool RemoveCheck(Renrotec.DAL.DTO.Payments.Check c)
		{
			lock (CheckThreadLock)
			{
				bool removed = false;
				if (Checks.Contains(c))
				{
					Checks.Remove(c);
					removed = true;
				}
				return removed;
			}
		}

		/// <summary>
		/// Clears the list but leaves CheckCreatedCount as it was.
		/// </summary>
		public void RemoveAllChecks()
		{
			lock (CheckThreadLock)
			{
				Checks.Clear();
			}
		}

		/// <summary>
		/// Update check item at the user session
		/// </summary>
		public bool UpdateCheck(Renrotec.DAL.DTO.Payments.Check check)
		{
			bool isUpdate = false;
			lock (CheckThreadLock)
			{
				// Replaces the first stored check that equals the given one, so the incoming
				// object wins entirely; returns false when no check matches.
				for (int index = 0; index < Checks.Count; index++)
				{
					if (Checks[index].Equals(check))
					{
						Checks[index] = check;
						isUpdate = true;
						break;
					}
				}
			}
			return isUpdate;
		}

		public bool UpdateCheckCourseNumber(Renrotec.DAL.DTO.Payments.Check check)
		{
			bool updated = false;
			lock (CheckThreadLock)
			{
				// Copies only CourseNumber onto the stored check found by id, leaving every other
				// stored field as it was.
				Renrotec.DAL.DTO.Payments.Check c = Checks.FirstOrDefault(o => o.CheckId == check.CheckId);
				if (c != null)
				{
					c.CourseNumber = check.CourseNumber;
					updated = true;
				}
			}
			return updated;
		}

		#endregion ICheckController methods

		#region IPreAuthorizationController methods

		public bool AddAuthorization(Renrotec.DAL.DTO.Payments.Payment payment)
		{
			bool added = false;
			// Payment equality decides duplicates; when an equal payment is already present it is
			// left in place and false is returned.
			if (!PreAuthorizations.Contains(payment))
			{
				PreAuthorizations.Add(payment);
				added = true;
			}
			return added;
		}

		public void RemoveApprovedAuthorization(Renrotec.DAL.DTO.Payments.Payment payment)
		{
			if (PreAuthorizations.Contains(payment))
			{
				PreAuthorizations.Remove(payment);
			}
		}

		/// <summary>
		/// Removes an equal payment if present and appends the given one, so an updated
		/// authorization moves to the end of the list.
		/// </summary>
		public void UpdateAuthorization(Renrotec.DAL.DTO.Payments.Payment payment)
		{
			if (PreAuthorizations.Contains(payment))
			{
				PreAuthorizations.Remove(payment);
			}
			PreAuthorizations.Add(payment);
		}

		/// <summary>
		/// Update the authorization at the user session.
		/// </summary>
		/// <param name="response">The payment response.</param>
		public void UpdateAuthorizationState(Renrotec.DAL.DTO.Payments.Payment response)
		{
			// Only completed responses with a non-empty ParentPaymentId change anything. In that
			// case every pre-authorization with that id takes the response's TransactionStatus.
			if (response.PaymentStatus == AuthorizationStatus.Completed)
			{
				if (response.ParentPaymentId.HasValue)
				{
					if (response.ParentPaymentId.Value != Guid.Empty)
					{
						var payments = from p in this.PreAuthorizations
									   where p.PaymentId == response.ParentPaymentId.Value
									   select p;

						foreach (var p in payments)
						{
							p.TransactionStatus = response.TransactionStatus;
						}
					}
				}
			}
		}
		#endregion IPreAuthorizationController methods

		#region IReceiptController Members

		/// <summary>
		/// Only add a payment if it doesn't already exist.
		/// Important if you have some kind of ongoing operation with a payment you want to continually
		/// update in the suspense list...  So this just adds or updates an existing one by the id.
		/// </summary>
		public bool AddUpdatePendingPayment(Renrotec.DAL.DTO.Payments.Payment pmt)
		{
			// Throws on null. Returns false when the check is missing, or when the payment already
			// exists in a non-pending state, which is also logged as a warning.
			if (pmt == null)
			{
				throw new ArgumentNullException("pmt");
			}

			lock (CheckThreadLock)
			{
				bool updated = false;

				Renrotec.DAL.DTO.Payments.Check check = GetCheckById(pmt.CheckId);
				if (check != null)
				{
					Renrotec.DAL.DTO.Payments.Payment existing =
						check.GetPaymentById(pmt.PaymentId);

					if (existing == null)
					{
						//give it an index if it doesn't already have one.
						//if it does DON'T muck with it.
						if (pmt.InsertionOrder == 0)
						{
							// A payment with InsertionOrder 0 is numbered after the current
							// payments; the third payment on a check that holds two gets 3. The
							// list is then re-sorted for display.
							pmt.InsertionOrder = check.AppliedPayments.Count + 1;
						}

						check.AppliedPayments.Add(pmt);
						check.AppliedPayments.Sort(Renrotec.DAL.DTO.Payments.Payment.DisplayOrderCompare);
						return true;
					}
					else if (existing.PaymentStatus == AuthorizationStatus.Pending)
					{
						// UpdatePayment takes CheckThreadLock again. The lock is re-entrant for
						// the thread that already holds it, so this nested call does not block.
						this.UpdatePayment(pmt);
						updated = true;
					}
					else
					{
						Log.WarnFormat("(Session Id = {0})  Payment {1} already exists in the check {2}.", this.SessionId, pmt.PaymentId, pmt.CheckId);
					}
				}
				return updated;
			}
		}

		public bool UpdatePayment(Renrotec.DAL.DTO.Payments.Payment info)
		{
			if (info == null)
			{
				return false;
			}

			lock (CheckThreadLock)
			{
				bool isUpdate = false;
				// SingleOrDefault throws if more than one check carries the same id.
				Renrotec.DAL.DTO.Payments.Check check = Checks.SingleOrDefault(c => c.CheckId == info.CheckId);
				if (check != null)
				{
					Renrotec.DAL.DTO.Payments.Payment pmt = check.GetPaymentById(info.PaymentId);
					if (pmt != null)
					{
						// The replacement inherits PaymentNumber and InsertionOrder from the
						// payment it replaces, so its number and sort position stay the same.
						info.PaymentNumber = pmt.PaymentNumber;

						int index = check.AppliedPayments.IndexOf(pmt);
						check.AppliedPayments[index] = info;
						info.InsertionOrder = pmt.InsertionOrder;

						isUpdate = true;
					}
				}
				return isUpdate;
			}
		}

		public bool RemovePayment(Renrotec.DAL.DTO.Payments.Payment info)
		{
			if (info == null)
			{
				return false;
			}

			lock (CheckThreadLock)
			{
				bool isRemoved = false;
				Renrotec.DAL.DTO.Payments.Check check = GetCheckById(info.CheckId);
				if (check != null)
				{
					// Returns whatever the check's RemovePaymentById reports, or false when no
					// check has the id.
					isRemoved = check.RemovePaymentById(info.PaymentId);
				}
				return isRemoved;
			}
		}
		#endregion IReceiptController Members

		public void SaveCardOnFile(CreditCardFile file)
		{
			this.CardOnFile = file;
		}

		public void RemoveCardOnFile()
		{
			this.CardOnFile = null;
		}

        #region OrderLock..
        public bool LockOrderItems(Guid deviceId, List<Guid> itemIds)
        {
            bool retval = false;

            // Works all or nothing. The requested ids are matched against items on the suspense
            // order, and if any matched item is not editable by the device, none are locked. The
            // result is true only when at least one item was matched and locked, so ids that match
            // nothing return false.
            if (itemIds != null && itemIds.Count > 0)
            {
                var qryRequest = from id in itemIds
                                 select id;
                // These queries are deferred, so GetOrderItemList runs again each time orderItems
                // is enumerated.
                var qrySource = from oi in this.Order.GetOrderItemList()
                                select oi.OrderItemId;

                var orderItems = from oi in this.Order.GetOrderItemList()
                                 where (qrySource.Intersect(qryRequest).Contains(oi.OrderItemId))
                                 select oi;

                if (orderItems.Where(oi => (oi.IsEditable(deviceId) == false)).Count() == 0)
                {
                    foreach (var i in orderItems)
                    {
                        i.Locked = true;
                        // Locking also makes the requesting device the owner of the item.
                        i.OwnerId = deviceId;
                        retval = true;
                    }
                }
            }

            return retval;
        }
        
        public bool ReleaseOrderItemsLock(Guid deviceId, List<Guid> itemIds)
        {
            bool retval = false;

            // Uses the same matching and all-or-nothing gate as LockOrderItems; OwnerId keeps its
            // value when the lock is released.
            if (itemIds != null && itemIds.Count > 0)
            {
                var qryRequest = from id in itemIds
                                 select id;
                var qrySource = from oi in this.Order.GetOrderItemList()
                                select oi.OrderItemId;

                var orderItems = from oi in this.Order.GetOrderItemList()
                                 where (qrySource.Intersect(qryRequest).Contains(oi.OrderItemId))
                                 select oi;

                if (orderItems.Where(oi => (oi.IsEditable(deviceId) == false)).Count() == 0)
                {
                    foreach (var i in orderItems)
                    {
                        i.Locked = false;
                        retval = true;
                    }
                }
            }

            return retval;
        }        
        #endregion OrderLock..

		#region Work with suspence list methods

		/// <summary>
		/// Moves orders from suspense list to master check
		/// </summary>
		public void TransferSuspenseListToMasterCheck()
		{
			// Takes the item list before clearing the suspense order, then hands the items to the
			// master check and stamps the current business date.
			List<OrderItem> items = Order.GetOrderItemList();
			Order.ClearOrderItems();
			MasterCheck.Add(items);
			MasterCheck.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
		}

		/// <summary>
		/// Moves orders from suspense list to master check
		/// </summary>
		public void TransferSuspenseListToMasterCheck(IList<OrderItem> items)
		{
			// Only items still present in the suspense order move; others in the argument are
			// ignored. The business date is restamped only when at least one item moves.
			List<OrderItem> itemsToMove = new List<OrderItem>();
			foreach (OrderItem o in items)
			{
				if (Order.Contains(o.OrderItemId))
				{
					itemsToMove.Add(o);
				}
			}
			if (itemsToMove.Count > 0)
			{
				foreach (OrderItem o in itemsToMove)
				{
					Order.RemoveOrderItem(o);
				}
				MasterCheck.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
				MasterCheck.Add(itemsToMove);
			}
		}
		#endregion 

		/// <summary>
		/// Adds the refund items to the check.
		/// </summary>
		public bool AddRefundItemsToCheck(Guid checkId, List<OrderItem> items)
		{
			// Null or empty items return false without looking up the check. A missing check, or
			// one that is not a Refund check, raises a FaultException with
			// RenrotecInvalidCheckException detail.
			bool retval = false;
			//add the given items to the given check
			if (items != null && items.Count > 0)
			{
				lock (this.CheckThreadLock)
				{
					Renrotec.DAL.DTO.Payments.Check check = GetCheckById(checkId);
					if (check != null)
					{
						if (check.TransactionType == CheckTransactionType.Refund)
						{
							check.OrderItems.AddRange(items);
							retval = true;
						}
						else
						{
							throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(
									String.Format(CommonResource.check_not_expected_type, TransactionType.CashPayment)),
									CommonResource.faultreason_InvalidCheck);
						}
					}
					else
					{
						throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(
								String.Format(CommonResource.check_not_found, checkId)),
								CommonResource.faultreason_InvalidCheck);
					}
				}
			}
			return retval;
		}

        /// <summary>
        /// Adds the Course to the Check.
        /// </summary>
        public void AddCourseToCheck(Guid checkId, MealCourse mealCourse)
        {
            // A null course does nothing; an unknown check id raises the same fault as the other
            // check lookups.
            if (mealCourse != null)
            {
                lock (this.CheckThreadLock)
                {
                    Renrotec.DAL.DTO.Payments.Check check = this.GetCheckById(checkId);
                    if (check != null)
                    {   
                        check.AddCourse(mealCourse);
                    }
                    else
                    {
                        throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(
                                String.Format(CommonResource.check_not_found, checkId)),
                                CommonResource.faultreason_InvalidCheck);
                    }
                }
            }
        }

		/// <summary>
		/// Null or empty items are ignored. Otherwise the check must exist, or a FaultException is
		/// raised.
		/// </summary>
		public void AddItemsToCheck(Guid checkId, List<OrderItem> items)
		{
			//add the given items to the given check
			if (items != null && items.Count > 0)
			{
				lock (this.CheckThreadLock)
				{
					Renrotec.DAL.DTO.Payments.Check check = GetCheckById(checkId);
					if (check != null)
					{
						check.Add(items);
					}
					else
					{
						throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(
								String.Format(CommonResource.check_not_found, checkId)),
								CommonResource.faultreason_InvalidCheck);
					}
				}
			}
		}

		#region Move for returned items and for totals, etc..

		/// <summary>
		/// Moves the listed items from every other check, and from the master check, into the
		/// target check and returns the items added. A target id not among the checks raises a
		/// plain Exception; a null or empty id list returns an empty list.
		/// </summary>
		public List<OrderItem> MoveItemsToCheck(Guid checkId, List<Guid> itemsToMove)
		{
			List<OrderItem> addedItems = new List<OrderItem>();
			bool changed = false;
			if (itemsToMove != null && itemsToMove.Count > 0)
			{
				lock (CheckThreadLock)
				{
					// Existence is tested with a probe that carries only the check id, relying on
					// Check equality; the stored instance is then fetched by id.
					Renrotec.DAL.DTO.Payments.Check targetCheck = new Renrotec.DAL.DTO.Payments.Check { CheckId = checkId };
					if (!Checks.Contains(targetCheck))
					{
						throw new Exception(String.Format("can't find check with checkId {0}", checkId));
					}

					Renrotec.DAL.DTO.Payments.Check targetCheckToModify = Checks.Where(o => o.CheckId.Equals(checkId)).FirstOrDefault();

					// Remove the items from the other checks.
					foreach (var check in Checks)
					{
						if (!check.CheckId.Equals(targetCheckToModify.CheckId))
						{
							// Look for any of the specified order items in this check.
                            Renrotec.DAL.DTO.Payments.Check sourceCheck = Checks.Where(o => o.OrderItems.Where(i => itemsToMove.Contains(i.OrderItemId)).Any()).FirstOrDefault();
							// For each other check, the check holding any requested item is looked
							// up and its adjustments are copied to the target before the items
							// leave. The copy needs the items' own adjustments to find the
							// matching check adjustments.
							MoveToTargetCheckAdjustment(targetCheckToModify, sourceCheck, itemsToMove);
							// RemoveItems returns the items it took from this check. After
							// removal, check adjustments left without any item adjustment of the
							// same reason are dropped from the source.
							List<OrderItem> removedItems = check.RemoveItems(itemsToMove);
							UpdateSourceCheckAdjustment(sourceCheck);
							check.UpdateSubtotal();

							// Add them to the new check.
							changed |= targetCheckToModify.Add(removedItems);
							targetCheckToModify.UpdateSubtotal();

							addedItems.AddRange(removedItems.ToArray());
						}
					}

					// Remove the items from the suspense list.
					List<OrderItem> moveItemsMem = MasterCheck.GetItems(itemsToMove);

					// PK-44505 - Remove any seat/prep suspense added Order Item Tax Calcs prior to
					// adding to the target Check to avoid Order Item Tax Calcs duplication
					foreach (OrderItem orderItem in moveItemsMem)
					{
						// Each item taken from the master check is prepared for the target check
						// before the add below.
						orderItem.PrepSuspenseOrderItemAdjustments(checkId);
					}

					// Items from the master check are added with the extra flag set. Only the
					// items actually returned from this add count toward the result and the change
					// flag.
					var suspenseResults = targetCheckToModify.Add(moveItemsMem, true);
					targetCheckToModify.UpdateSubtotal();

					changed |= (suspenseResults.Count > 0);
					// Runs across every check once all moves are done, relinking item adjustments
					// to check adjustments and recomputing fixed amounts.
					UpdateAndRecalculateCheckAdjustment(Checks);
					addedItems.AddRange(suspenseResults);
				}
			}
			addedItems.TrimExcess();
			return addedItems;
		}

		/// <summary>
		/// Updates the Target Check Order Item and Check Adjustments for a Move action.
		/// </summary>
		/// <param name="targetCheck">Check to contain moved orderItems and their adjustments.</param>
		/// <param name="sourceCheck">Check that contains the Items and Adjustments to move.</param>
		/// <param name="orderItemsToMove">Items that will be moved to the target check.</param>
		void MoveToTargetCheckAdjustment(Renrotec.DAL.DTO.Payments.Check targetCheck, Renrotec.DAL.DTO.Payments.Check sourceCheck, List<Guid> orderItemsToMove)
		{
			// Nothing happens when the source check or its adjustment list is null.
			if (!object.Equals(sourceCheck?.CheckAdjustments, null))
			{
				foreach (Guid orderItemtId in orderItemsToMove)
				{
					// An id that is not on the source check yields null adjustments, which the ??
					// false below turns into no match.
					var orderItemAdjustments = sourceCheck.OrderItems.SingleOrDefault(o => o.OrderItemId.Equals(orderItemtId))?.OrderItemAdjustments;

					var checkAdjustments = sourceCheck.CheckAdjustments.Where(ca => orderItemAdjustments?.Select(oia => oia.AdjustmentReasonId).Contains(ca.AdjustmentReasonId) ?? false).ToList();
					if (checkAdjustments.Any())
					{
						// Check adjustments are copied only when the target has none with any of
						// the same reasons, so a repeated move does not duplicate them. For
						// example, an item with reason R on a source that holds check adjustment
						// R, moved to a target without R, gives the target a clone of R with the
						// target's CheckId and a fresh AdjustmentId.
						var checkAdjustmentMatchWithReason = targetCheck.CheckAdjustments.Where(o => checkAdjustments.Select(s => s.AdjustmentReasonId).Contains(o.AdjustmentReasonId));
						if (checkAdjustments.Any() && !checkAdjustmentMatchWithReason.Any())
						{
							foreach (var checkAdjustment in checkAdjustments)
							{
								OrderAdjustment checkAdjustmentToMove = new OrderAdjustment();
								checkAdjustmentToMove = (OrderAdjustment)checkAdjustment.Clone();
								checkAdjustmentToMove.CheckId = targetCheck.CheckId;
								checkAdjustmentToMove.AdjustmentId = Guid.NewGuid();
								targetCheck.CheckAdjustments.Add(checkAdjustmentToMove);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Update a source checks adjustments after a move has happened.
		/// </summary>
		/// <param name="sourceCheck">source Check to modify.</param>
		void UpdateSourceCheckAdjustment(Renrotec.DAL.DTO.Payments.Check sourceCheck)
		{
			if (!object.Equals(sourceCheck?.CheckAdjustments, null))
			{
				// Keeps only check adjustments whose reason still appears on some remaining item
				// adjustment. ToList takes a copy, so removing from CheckAdjustments does not
				// disturb the loop.
				var orderItemAdjustments = sourceCheck.OrderItems.SelectMany(o => o.OrderItemAdjustments).Distinct();

				// If all the items have been removed from the origianl Order, remove any check adjustments.
				foreach (var checkAdjustment in sourceCheck.CheckAdjustments.Where(o => !orderItemAdjustments.Select(i => i.AdjustmentReasonId).Contains(o.AdjustmentReasonId)).ToList())
				{
					sourceCheck.CheckAdjustments.Remove(checkAdjustment);
				}
			}
		}

		void UpdateAndRecalculateCheckAdjustment(List<Renrotec.DAL.DTO.Payments.Check> checks)
		{
			foreach (var check in checks)
			{
				if (!object.Equals(check.CheckAdjustments, null))
				{
					foreach (var checkAdjustment in check.CheckAdjustments)
					{
						foreach (var orderItem in check.OrderItems)
						{
							// Each item adjustment that shares a check adjustment's reason is
							// linked to it through CheckId and ParentAdjustmentId.
							foreach (var orderAdjustment in orderItem.OrderItemAdjustments.Where(o => o.AdjustmentReasonId.Equals(checkAdjustment.AdjustmentReasonId)))
							{
								orderAdjustment.CheckId = checkAdjustment.CheckId;
								orderAdjustment.ParentAdjustmentId = checkAdjustment.AdjustmentId;
							}
						}

						// Percentage adjustments keep their amount. A fixed adjustment takes the
						// sum of its linked item amounts when any exist. For example, two items
						// each applying 2.50 under reason R give check adjustment R an amount of
						// 5.00.
						if (!checkAdjustment.IsPercentage)
						{
							var applyOrderAdjustments = check.OrderItems.SelectMany(o => o.OrderItemAdjustments).Where(o => o.AdjustmentReasonId.Equals(checkAdjustment.AdjustmentReasonId) && o.ParentAdjustmentId.Equals(checkAdjustment.AdjustmentId));

							if (applyOrderAdjustments.Any())
							{
								checkAdjustment.AdjustmentAmount = applyOrderAdjustments.Sum(o => o.AppliedAdjustmentAmount);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Get a check by number/id, or read only lists

		public Renrotec.DAL.DTO.Payments.Check GetCheckById(Guid checkid)
		{
			lock (CheckThreadLock)
			{
				// Returns the first check with the id, or null.
				return Checks.Where(c => c.CheckId == checkid).FirstOrDefault();
			}
		}

		public Renrotec.DAL.DTO.Payments.Check GetReferenceCheckById(Guid checkid)
		{
			lock (CheckThreadLock)
			{
				// Uses the same first-match lookup as GetCheckById, but over ReferenceChecks.
				return ReferenceChecks?.Where(c => c.CheckId == checkid).FirstOrDefault();
			}
		}

		public  Renrotec.DAL.DTO.Payments.Check GetCheckByNumber(int? number)
		{
			lock (CheckThreadLock)
			{
				// Compares nullable numbers, so a null argument finds a check whose CheckNumber is
				// null.
				return Checks.Where(c => c.CheckNumber == number).FirstOrDefault();
			}
		}

		#endregion

		/// <summary>
		/// Add a receipt to the check it belongs to.
		/// </summary>
		public bool AddReceipt(Renrotec.DAL.DTO.Payments.Receipt rec)
		{
			// Returns false for a null receipt or an unknown CheckId; otherwise returns the result
			// of the check's own Add.
			bool added = false;
			if (rec != null)
			{
				lock (CheckThreadLock)
				{
					Renrotec.DAL.DTO.Payments.Check check = GetCheckById(rec.CheckId);
					if (check != null)
					{
						added = check.Add(rec);
					}
				}
			}
			return added;
		}


		#region Session merging methods 

		public void CopyFrom(Guid userId, UserSession source, bool deleteSource)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source is null");
			}
			// Clears this session's checks and the item lists of its order and master check before
			// copying fields, so none of the current contents survive; the merge at the end fills
			// them again from the source.
			this.RemoveAllChecks();
			this.Order.ClearOrderItems();
			this.MasterCheck.ClearOrderItemList();
			this.AccountId = source.AccountId;
			this.ActivityTimeout = source.ActivityTimeout;
			this.AgeVerified = source.AgeVerified;
			this.CreatedBy = source.CreatedBy;
			this.CreatedDate = source.CreatedDate;
			this.CustomerName = source.CustomerName;
			this.Description = source.Description;
			this.EndTime = source.EndTime;
			this.ModifiedBy = source.ModifiedBy;
			this.ModifiedDate = source.ModifiedDate;
			this.Name = source.Name;
			this.NumberInParty = source.NumberInParty;
			this.PaymentCardPreAuthorized = source.PaymentCardPreAuthorized;
			this.PaymentCashPreAuthorized = source.PaymentCashPreAuthorized;
			this.PaymentVerified = source.PaymentVerified;
			this.StartTime = source.StartTime;
			this.ThemeId = source.ThemeId;
			this.TransactionId = source.TransactionId;
			// Owners, AuditLogEntries and TeamUsers take the source's list objects rather than
			// copies, so both sessions share them afterwards. The Moved entry that MergeOrderFrom
			// adds therefore also lands in the source's audit list.
			this.Owners = source.Owners;
			this.AuditLogEntries = source.AuditLogEntries;
			this.TeamNumber = source.TeamNumber;
			this.TeamUsers = source.TeamUsers;
			this.DrawerId = source.DrawerId;
            this.SessionModifiedCount = source.SessionModifiedCount;
			this.MergeOrderFrom(userId, source, deleteSource);
		}

		public void MergeOrderFrom(Guid userId, UserSession source, bool deleteSource)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source is null");
			}
			Log.DebugFormat("MergeOrderFrom sessionId={0}", source.SessionId);

			// The whole merge runs under this session's check lock; the source is read without
			// taking its locks.
			lock (CheckThreadLock)
			{
				foreach (OrderItem o in source.Order.GetOrderItemList())
				{
					if (!Order.Contains(o))
					{
						// Suspense items not already present are reassigned to this session's
						// device before they are added.
						o.OwnerId = DeviceId;
						Order.AddOrderItem(o);
						Log.DebugFormat("MergeOrderFrom Suspense sessionId={0}, orderItem={1}", source.SessionId, o.MenuItemId);
					}
				}

				foreach (Renrotec.DAL.DTO.Payments.Check c in source.Checks)
				{
					// A check not already present is rehomed. Its source location becomes this
					// location, an empty creation location is filled in, and the check and its
					// payments take this session's id.
					if (!Checks.Contains(c))
					{
						//Important in a partition to set our source location to our location.
						c.SourceLocationId = LocationId;
						if(c.CreatedFromLocationId == Guid.Empty){
							c.CreatedFromLocationId = LocationId;
						}
						
						//payments also get updated
						c.ParentUserSessionId = this.SessionId;
						c.AppliedPayments.ForEach(p => p.SessionId = this.SessionId);

						Checks.Add(c);
						CheckCreatedCount += 1;
					}
					// Each source check's items go onto the master check, whether or not the check
					// itself was new.
					MasterCheck.Add(c.GetOrderItemList());
					Log.DebugFormat("MergeOrderFrom Check sessionId={0}, checkId={1}, orderItemCount", source.SessionId, c.CheckId);
				}

				foreach (Renrotec.DAL.DTO.Payments.Payment p in source.PreAuthorizations)
				{
					// AddAuthorization skips payments that are already present.
					AddAuthorization(p);
					Log.DebugFormat("MergeOrderFrom PreAuthorizations sessionId={0}, preauthid={1}", source.SessionId, p.PaymentId);
				}

				// Pre-authorization flags are combined with OR, so a flag set on either session
				// stays set.
				PaymentCardPreAuthorized |= source.PaymentCardPreAuthorized;
				PaymentCashPreAuthorized |= source.PaymentCashPreAuthorized;

				foreach(Renrotec.DAL.DTO.Customer.Customer cst in source.Customers)
				{
					// Customers are deduplicated by CustomerId rather than by object equality.
					if( ! Customers.Exists( c => c.CustomerId == cst.CustomerId ) )
					{
						Customers.Add( cst );
						Log.DebugFormat("MergeOrderFrom Customers sessionId={0}, customerId={1}", source.SessionId, cst.CustomerId);
					}
				}

				AuditLogEntries.Add(new AuditLog
				{
					AuditLogId = Win32Wrapper.CreateSequentialIdentifier(),
					UserId = userId,
					Timestamp = DateTime.Now,
					ActivityType = ActivityType.Moved
				});

			}

			Log.DebugFormat("MergeOrderFrom deleteSource={0}", deleteSource);
			// Only the source's own collections are emptied, so the objects merged above stay in
			// this session. The Owners, audit and team lists that CopyFrom shares are not cleared.
			if (deleteSource)
			{
				source.Order.ClearOrderItems();
				source.Checks.Clear();
				source.MasterCheck.ClearOrderItemList();
				source.PreAuthorizations.Clear();
				source.Customers.Clear();
			}			
		}

		#endregion

		#region Serializable and clonable methods

		/// <summary>
		/// Serializes the session with XmlSerializer into memory as UTF-8 with tab indentation,
		/// then decodes the bytes back into a string. XmlSerializer ignores the DataMember markings
		/// and writes public read-write members.
		/// </summary>
		public string ToXmlString()
		{
			string xmlDoc;

			using (MemoryStream memoryStream = new MemoryStream())
			{
				XmlSerializer serializer = new XmlSerializer(typeof(UserSession));

				XmlWriterSettings writerSettings = new XmlWriterSettings()
				{
					Encoding = System.Text.Encoding.UTF8,
					Indent = true,
					IndentChars = "\t",
					NewLineChars = Environment.NewLine,
					ConformanceLevel = ConformanceLevel.Document
				};

				using (XmlWriter writer = XmlWriter.Create(memoryStream, writerSettings))
				{
					serializer.Serialize(writer, this);
					xmlDoc = System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
				}
			}
			return xmlDoc;
		}

		/// <summary>
		/// Create a cloned copy of the object.
		/// </summary>
		/// <returns>A cloned copy</returns>
		public object Clone()
		{
			// Produces a deep copy through a binary round trip, so every object reachable from the
			// session must be binary-serializable.
			return CloneObject<UserSession>(this);
		}

		/// <summary>
		/// Generic method to clone an object.
		/// </summary>
		/// <typeparam name="T">Generic type.</typeparam>
		/// <param name="obj">Object to clone.</param>
		/// <returns>Cloned object.</returns>
		static object CloneObject<T>(object obj)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// The Clone streaming context tells serialization callbacks that the data is being
				// copied rather than stored.
				BinaryFormatter binaryFormatter = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Clone));

				binaryFormatter.Serialize(memoryStream, obj);
				// The stream is rewound so the formatter reads back what it just wrote.
				memoryStream.Seek(0, SeekOrigin.Begin);
				return (T)binaryFormatter.Deserialize(memoryStream);
			}
		} 

	
		#endregion

        public void SetSessionOwnerSafe(Guid userId)
        {
            // Empty ids and the system user id are ignored, so through this path the system user
            // never becomes the sole owner; any other id becomes the only owner through SetOwners.
            if (userId != Guid.Empty && userId != SystemSettings.RenrotecSystemUserId)
            {
                SetOwners(new Guid[] { userId });
            }
        }
	}
}
