using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// 
    /// The Check class is the actual "check" or bill that you give the customer.
    ///     
    /// </summary>

    [Serializable]
    [DataContract]
    public class Check : ICloneable
    {
        /// <summary>
        /// Logger named after the declaring type, shared by every Check; used by Add(items,
        /// discriminately) to report duplicate order item ids.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Contains all of the OrderItems on this object
        /// </summary>
        private List<OrderItem> m_orderItems = new List<OrderItem>();

        /// <summary>
        /// Protect ordersItems by locking each time we do something to it
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        [IgnoreDataMember]
        private System.Threading.ReaderWriterLockSlim rwlOrderItems = new System.Threading.ReaderWriterLockSlim();

        /// <summary>
        /// Keeps track of Payments that are applied to this Check instance
        /// of BOH.
        /// </summary>
        private List<Payment> m_appliedPayments;

        /// <summary>
        /// Keeps tract of Receipts that are printed for each check.
        /// </summary>
        private List<Receipt> m_Receipts;

        #region DEPRECATED

        [Obsolete]
        List<AdjustmentReason> reasons;

        [Obsolete]
        List<AdjustmentReason> zeroValueReason;

        [Obsolete]
        bool _zeroValueCheck;

        #endregion

        #region Private Variables

        string _guestIdentifier;

        string _guestAltName;

        private String _memo;

        #endregion

        /// <summary>
        /// 
        /// Check Object I think should look like this:
        ///         1) It should contain attributes that describe the check itself.  Like Open Date
        ///             Close date, total, subTotal, tax, etc.
        ///         2) Contain the ordered items
        ///         
        /// 
        /// </summary>
        public Check()
        {
            // Each new Check gets a fresh identity; Equals and GetHashCode compare only CheckId,
            // so two checks built separately are never equal.
            CheckId = System.Guid.NewGuid();
            CheckGratuities = new List<CheckGratuity>();
            CashoutTeamUsers = new List<CashoutTeamUser>();
            CheckAdjustments = new List<OrderAdjustment>();
            Taxes = new List<CheckTax>();
            MealCourses = new List<MealCourse>();
        }

        public Check(Guid sessionId)
            : this()
        {
            ParentUserSessionId = sessionId;
        }

        /// <summary>
        /// Binary and data contract deserialization skip constructors and field initializers, so
        /// the lock must be recreated here or every locked member would throw on a null lock after
        /// a round trip or DeepClone.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            // The lock is NonSerialized, so each copy gets its own lock rather than sharing the
            // source's.
            rwlOrderItems = new System.Threading.ReaderWriterLockSlim();
            // These lists are reset before the stream is read; serialized values then overwrite
            // them, and they stay empty rather than null when the stream has no value for them.
            CheckGratuities = new List<CheckGratuity>();
            CheckAdjustments = new List<OrderAdjustment>();
            MealCourses = new List<MealCourse>();
        }

        #region Member fields


        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public Guid? ParentCheckId { get; set; }

        [DataMember]
        public int? RemoteCheckNumber { get; set; }

        [DataMember]
        public int? CheckNumber { get; set; }

        [DataMember]
        public bool IsMaster { get; set; }

        [DataMember]
        public Guid? CustomerId { get; set; }

        [DataMember]
        public bool ForReferenceOnly { get; set; }

        [DataMember]
        public Decimal SubTotal { get; set; }

        public Decimal ExtendedItemSubTotal { get; set; }

        [DataMember]
        public Decimal ExtendedSubTotal { get; set; }

        [DataMember]
        public Decimal TaxTotal { get; set; }

        [DataMember]
        public Decimal Tax { get; set; }

        /// <summary>
        /// Taxt that has not yet been paid
        /// </summary>
        [DataMember]
        public Decimal TaxOwed { get; set; }

        /// <summary>
        /// Taxt that has been paid
        /// </summary>
        [DataMember]
        public Decimal TaxForgiven { get; set; }

        [DataMember]
        public List<CheckTax> Taxes { get; set; }

        [DataMember]
        public Decimal Total { get; set; }

        [DataMember]
        public int PrintCount { get; set; }

        [DataMember]
        public DateTime? BusinessDate { get; set; }

        [DataMember]
        public DateTime? OpenDateTime { get; set; }

        [DataMember]
        public DateTime? CloseDateTime { get; set; }

        [DataMember]
        public DateTime? PaidDateTime { get; set; }

        [DataMember]
        public DateTime? PrintDateTime { get; set; }

        [DataMember]
        public DateTime? OrderPlacedDateTime { get; set; }

        [DataMember]
        public Guid DayPartId { get; set; }

        [DataMember]
        public Guid ServerId { get; set; }

        [DataMember]
        public OrderType OrderType { get; set; }

        [DataMember]
        public string GuestName { get; set; }

        [DataMember]
        public string GuestIdentifier
        {
            get { return _guestIdentifier; }
            set
            {
                // Stored trimmed; null passes through unchanged, so the property can still be
                // cleared.
                _guestIdentifier = value != null ? value.Trim() : value;
            }
        }

        public bool UseAltGuestName { get; set; }

        public string GuestAltName
        {
            get { return _guestAltName; }
            set
            {
                _guestAltName = value != null ? value.Trim() : value;
            }
        }

        [DataMember]
        public DateTime? SubmitToKitchenTime { get; set; }

        /// <summary>
        /// Number of times the order has been submited to the kitchen.
        /// Incremnet everytime the user segnds a  submit command to the kitchen.
        /// </summary>
        [DataMember]
        public int SubmitToKitchenCount { get; set; }

        [DataMember]
        public DateTime? PickupTime { get; set; }

        /// <summary>
        /// Holds the Check Transaction Type
        /// </summary>
        [DataMember]
        public CheckTransactionType TransactionType { get; set; }

        /// <summary>
        /// Holds the list of taxs that can be accessed.
        /// </summary>
        [ScriptIgnore]
        [XmlIgnore]
        public ICollection<TaxInfo> TaxTotals { get; set; }

        [DataMember]
        public Guid CreatedFromLocationId { get; set; }

        [DataMember]
        public Guid SourceLocationId { get; set; }

        [DataMember]
        public int NumberInParty { get; set; }

        /// <summary>
        /// Holds a value representing if the check is locked.
        /// </summary>
        public bool Locked
        {
            get;
            set;
        }

        /// <summary>
        /// The device that has the lock.
        /// </summary>
        public Guid DeviceId
        {
            get;
            set;
        }


        [DataMember]
        public int? SeatNumber
        {
            get;
            set;
        }

        [DataMember]
        public PaymentSplitType SplitPaymentMethod
        {
            get;
            set;
        }

        [DataMember]
        public List<Payment> AppliedPayments
        {
            get
            {
                // Created lazily so callers never see null, even after a deserializer or a caller
                // assigns null.
                return (m_appliedPayments ?? (m_appliedPayments = new List<Payment>()));
            }
            set { m_appliedPayments = value; }
        }

        [DataMember]
        public List<Check> RelatedChecks { get; set; }

        [DataMember]
        public List<OrderItem> OrderItems
        {
            get 
            {
                // Lazily created for the same reason; the locked methods rely on this getter never
                // returning null.
                return (m_orderItems ?? (m_orderItems = new List<OrderItem>())); 
            }
            set
            {
                // Replacing the list does not take the lock, so a swap during a locked read or
                // write is not protected.
                m_orderItems = value;
            }
        }

        [DataMember]
        public List<CheckGratuity> CheckGratuities { get; set; }

        [DataMember]
        public List<Receipt> Receipts
        {
            get
            {
                return (m_Receipts ?? (m_Receipts = new List<Receipt>()));
            }
            set { m_Receipts = value; }
        }

        [DataMember]
        public List<OrderAdjustment> CheckAdjustments { get; set; }

        [DataMember]
        public List<MealCourse> MealCourses { get; set; }

        [DataMember]
        public Guid? ParentUserSessionId { get; set; }

        [DataMember]
        [Obsolete]
        public List<GiftCardTransaction> CompCardTransactionList { get; set; }

        /// <summary>
        /// The id of the cashout for this check
        /// </summary>
        [DataMember]
        public Guid? CashoutId { get; set; }

        /// <summary>
        /// Team Users that are associated to this cashout to receive 
        /// the remaining money that has to be distributed.  Any User
        /// added here will be in addition to any User managed directly
        /// thru CashoutId
        /// </summary>
        [DataMember]
        public List<CashoutTeamUser> CashoutTeamUsers { get; set; }

        /// <summary>
        /// The id of the cashout job that this in progress for
        /// </summary>
        [DataMember]
        public Guid? CashoutJobId { get; set; }
               
        [DataMember]
        public string Memo
        {
            get { return _memo; }
            set {
                // Trimmed like the guest name fields; null is kept.
                _memo = value != null ? value.Trim() : value;
            }
        }

        #region NSPAY

        [DataMember]
        public string NSPayLink { get; set; }

        #endregion

        #region CourseNumbers
        
        [DataMember]
        public int CourseNumber { get; set; }

        #endregion

        #region For Trailers

        [DataMember]
        public bool Arrived { get; set; }

        [DataMember] 
        public bool Dispatched { get; set; }

        [DataMember]
        public string ArrivedText { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Convienence method to retrieve a List of Payments applied to this
        /// Check.
        /// </summary>
        /// <returns>C generic IList object of Payments.</returns>
        public IList<Payment> GetReadOnlyPaymentList()
        {
            // Returns a read-only view over a copy, so later changes to AppliedPayments do not
            // show through it, though the Payment objects themselves are shared.
            List<Payment> newList = new List<Payment>();
            newList.AddRange(AppliedPayments);
            return newList.AsReadOnly();
        }

        /// <summary>
        /// A count of the items in this current order.
        /// </summary>
        public int OrderItemListCount
        {
            get
            {
                // A read lock so the count is consistent with writers using the write lock.
                this.rwlOrderItems.EnterReadLock();
                try
                {
                    return OrderItems.Count;
                }
                finally
                {
                    this.rwlOrderItems.ExitReadLock();
                }
            }
        }

        public bool HasDepositOrderItem
        {
            get
            {
                // Reads under the read lock; OrderItems never returns null, so this test is always
                // true.
                this.rwlOrderItems.EnterReadLock();
                try
                {
                    if (OrderItems != null)
                    {
                        if (OrderItems.Any(o => o.MenuItemType == MenuItemType.Deposit || o.MenuItemType == MenuItemType.DepositRefund))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                finally
                {
                    this.rwlOrderItems.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// 
        /// Method to interface retrieving the OrderItem List
        /// 
        /// </summary>
        /// <returns>A generic IList object of OrderItems</returns>
        public IList<OrderItem> GetOrderItemList()
        {
            this.rwlOrderItems.EnterReadLock();
            try
            {
                // A snapshot copy taken under the read lock, so callers can enumerate it while
                // other threads add or remove items.
                List<OrderItem> newList = new List<OrderItem>();

                if (OrderItems.Count > 0)
                {
                    newList.AddRange(OrderItems);
                }
                return newList.AsReadOnly();
            }
            finally
            {
                this.rwlOrderItems.ExitReadLock();
            }
        }

        #region Event override methods

        public override int GetHashCode()
        {
            // just do a hash on the check id
            return CheckId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // cast it to a Check first
            Check other = obj as Check;
            // A null or a non-Check argument is never equal.
            if (other == null) { return false; }
            // now just compare the check ids
            return CheckId == other.CheckId;
        }

        
        /// <summary>
        /// Method to determiine if the check is editable.
        /// </summary>
        /// <param name="deviceId">The device trying to edit the check.</param>
        /// <returns>Boolean.  TRUE the check can be edited.</returns>
        public bool IsEditable(Guid deviceId)
        {
            // An unlocked check is editable by any device; a locked one only by the device
            // recorded in DeviceId.
            return (Locked == false || IsOwner(deviceId));
        }

        /// <summary>
        /// Determines if the device in its parameter is the own of the
        /// current check.
        /// </summary>
        /// <param name="deviceId">The device trying to edit the check.</param>
        /// <returns>Boolean.  TRUE the check can be edited.</returns>
        public bool IsOwner(Guid deviceId)
        {
            return Object.Equals(deviceId, DeviceId);
        }

        /// <summary>
        /// Convienence  method to determine if a Check containss a payment of a 
        /// certain type.
        /// </summary>
        /// <param name="payType"> The type of payment we are looking for</param>
        /// <returns>Boolean value.  TRUE  -- The check contains a Payment of the type 
        /// specified; FALSE -- if otherwise.</returns>
        public Boolean Contains(PaymentType payType)
        {
            // True if at least one applied payment has this type; an empty list gives false.
            return (AppliedPayments.Find(delegate(Payment p) { return p.PaymentType == payType; }) == null) ? false : true;
        }

        /// <summary>
        /// Convience method to determine if we have a certain item in the check.  Could
        /// be modifers this also checks the modifiers.
        /// </summary>
        /// <param name="orderItem"> oI: Object refernce to the OrderItem you are concerned about.</param>
        /// <returns> Boolean values, tru if contained.</returns>
        public Boolean Contains(OrderItem orderItem)
        {
            this.rwlOrderItems.EnterReadLock();
            try
            {
                // Matches by OrderItemId rather than by reference, so a changed copy of an item
                // still counts as contained.
                bool result = (this.OrderItems.Find(delegate(OrderItem oi) { return (oi.OrderItemId == orderItem.OrderItemId); }) == null) ? false : true;
                return result;
            }
            finally
            {
                this.rwlOrderItems.ExitReadLock();
            }
        }

        public void AddCourse(MealCourse mealCourse)
        {
            // MealCourses shares the order item lock, so adding a course waits for order item
            // readers and writers.
            this.rwlOrderItems.EnterWriteLock();
            try
            {
                this.MealCourses.Add(mealCourse);
            }
            finally
            {
                this.rwlOrderItems.ExitWriteLock();
            }
        }

        /// <summary>
        /// 
        /// This utility method adds the orderItem to this check, if the orderItem has
        /// an Id that already exists it will be replaced by the new one passed. This is 
        /// to be sure that we encompass any changes made bythe user.
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public Boolean Add(OrderItem item)
        {
            // Non-discriminating add: an existing item with the same id is replaced. The returned
            // list only records discriminating adds, so this overload always returns false.
            return Add(new List<OrderItem>() { item }, false).Count > 0;
        }

        /// <summary>
        /// 
        /// This utility method adds the orderItem to this check, if the orderItem has
        /// an Id that already exists it will be replaced by the new one passed. This is 
        /// to be sure that we encompass any changes made bythe user.
        /// 
        /// </summary>
        /// <param name="orderItem"></param>
        /// <returns></returns>
        public Boolean Add(IList<OrderItem> items)
        {
            // Returns false even when items were added or replaced, because the non-discriminating
            // path never fills the returned list.
            return Add(items, false).Count > 0;
        }

        /// <summary>
        /// Update orders with new data
        /// </summary>
        /// <param name="items">List of orders to be updated</param>
        /// <returns></returns>
        public Boolean Update(IList<OrderItem> items)
        {
            // Update is all-or-nothing by intent: it stops at the first item not already on the
            // check, and then none of the items are written.
            bool bRet = true;

            if (items != null && items.Count > 0)
            {
                var oisToUpdate = new List<OrderItem>();

                foreach (var oi in items)
                {
                    if (oi != null)
                    {
                        // This membership test runs without the lock, so the item can be removed
                        // before the write below; the index check then skips it.
                        if (OrderItems.Contains(oi))
                        {
                            oisToUpdate.Add(oi);
                        }
                        else
                        {
                            bRet = false;
                            oisToUpdate.Clear();
                            break;
                        }
                    }
                }

                this.rwlOrderItems.EnterWriteLock();
                try
                {
                    foreach (var item in oisToUpdate)
                    {
                        // Replaced in place by OrderItemId, keeping the item's position in the
                        // list.
                        var index = OrderItems.FindIndex(oi => oi.OrderItemId == item.OrderItemId);

                        if (index >= 0)
                        {
                            OrderItems[index] = item;
                        }
                    }
                }
                finally
                {
                    this.rwlOrderItems.ExitWriteLock();
                }
            }

            return bRet;
        }

        /// <summary>
        /// Adds the provided item to this check
        /// </summary>
        /// <param name="items">The item that we want to add</param>
        /// <param name="discriminately">Should it overwite an existing order item</param>
        /// <returns>The list of items actually added</returns>
        public IList<OrderItem> Add(IList<OrderItem> items, bool discriminately)
        {
            List<OrderItem> itemsAdded = new List<OrderItem>();

            if (items != null && items.Count > 0)
            {
                foreach (var oi in items)
                {
                    if (oi != null)
                    {
                        // The lock is taken per item, so other threads can interleave between
                        // items and readers may see a partly applied batch.
                        this.rwlOrderItems.EnterWriteLock();
                        try
                        {
                            // Discriminating mode adds only missing items and reports them;
                            // non-discriminating mode adds or replaces and reports nothing.
                            if (discriminately)
                            {
                                if (this.OrderItems.Contains(oi) == false)
                                {
                                    this.OrderItems.Add(oi);
                                    itemsAdded.Add(oi);
                                }
                            }
                            else
                            {
                                if (this.OrderItems.Contains(oi))
                                {
                                    // Removes every entry sharing the id, so duplicates collapse
                                    // to the one new item appended at the end of the list.
                                    var numRemoved = this.OrderItems.RemoveAll(x => x.OrderItemId == oi.OrderItemId);
                                    // More than one match means the list already held duplicate
                                    // ids; this is logged, and the duplicates are still removed.
                                    if (numRemoved > 1)
                                    {
                                        Log.ErrorFormat("Removed {0} multiples of OrderItemId {1} from CheckId {2}", numRemoved, oi.OrderItemId, CheckId);
                                    }
                                }
                                this.OrderItems.Add(oi);
                            }
                        }
                        finally
                        {
                            this.rwlOrderItems.ExitWriteLock();
                        }
                    }
                }
            }
            return itemsAdded;
        }

        /// <summary>
        /// Add the receipt thats printed for the check.  Remove a prior occurence.
        /// </summary>
        /// <param name="rec">Receipt thats printed.</param>
        /// <returns>bool: Status of add function.  TRUE -- add was successful otherwise FALSE.</returns>
        public bool Add(Receipt rec)
        {
            bool bRet = false;

            // A null receipt is rejected with false.
            if (rec != null)
            {
                // If it's already there, replace it.
                if (Receipts.Contains(rec))
                {
                    // Remove and re-add moves a matching receipt to the end and swaps in the new
                    // instance; Receipts is not guarded by the order item lock.
                    Receipts.Remove(rec);
                }
                Receipts.Add(rec);
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// 
        /// Removes the specified orderitem from this orderlist
        /// 
        /// </summary>
        /// <param name="oi"></param>
        public void RemoveOrderItem(OrderItem oi)
        {
            this.rwlOrderItems.EnterWriteLock();

            try
            {
                // Remove matches by the OrderItem's own equality, not explicitly by OrderItemId.
                if (this.OrderItems.Contains(oi))
                {
                    this.OrderItems.Remove(oi);
                }
            }
            finally
            {
                this.rwlOrderItems.ExitWriteLock();
            }
        }

        public void ClearOrderItemList()
        {
            this.rwlOrderItems.EnterWriteLock();

            try
            {
                OrderItems.Clear();
            }
            finally
            {
                this.rwlOrderItems.ExitWriteLock();
            }
        }

        public List<OrderItem> RemoveItems(List<Guid> itemIds)
        {
            var bRet = false;
            var updatedItems = new List<OrderItem>();

            if (itemIds != null && itemIds.Count > 0)
            {
                // Works on a snapshot, so the ids are matched without holding the lock; the
                // removals then lock once per item.
                var orderItems = GetOrderItemList();
                var qryRequest = from id in itemIds select id;
                var qrySource = from oi in orderItems select oi.OrderItemId;
                // Keeps only snapshot items whose id was requested, e.g. ids {A, X} against items
                // {A, B} selects only A.
                updatedItems = (from oi in orderItems
                          where qrySource.Intersect(qryRequest).Contains(oi.OrderItemId)
                          select oi).ToList();
            }

            foreach (var oi in updatedItems)
            {
                this.rwlOrderItems.EnterWriteLock();
                try
                {
                    var result = this.OrderItems.Remove(oi);
                    bRet = bRet || result;
                }
                finally
                {
                    this.rwlOrderItems.ExitWriteLock();
                }
            }
            // Returns the matched items even if another thread removed them first; the accumulated
            // bRet is not returned.
            return updatedItems;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Performs a shallow copy of the object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // A shallow copy shares the order item list, payments and the lock itself with the
            // source check.
            return MemberwiseClone();
        }
        
        /// <summary>
        /// Creates a deep copy of this order (including order items and payments etc)
        /// </summary>
        /// <returns></returns>
        public Check DeepClone()
        {
            // A full copy through binary serialization; every reachable object must be
            // Serializable, and the copy keeps the same CheckId, so it Equals the source.
            return CloneObject<Check>(this);
        }

        /// <summary>
        /// Creates a deep copy of the object using it's own binary serialization
        /// </summary>
        /// <typeparam name="T">The type of copy you are creating</typeparam>
        /// <param name="obj">The object you are ccoping</param>
        /// <returns>The new instance cast to the appropriate class</returns>
        static T CloneObject<T>(object obj)
        {
            using (var stream = new MemoryStream())
            {
                var context = new StreamingContext(StreamingContextStates.Clone);
                // The Clone context state lets serialization callbacks tell a copy apart from a
                // persisted round trip.
                var formatter = new BinaryFormatter(null, context);
                formatter.Serialize(stream, obj);
                // Rewind before reading, or Deserialize would start at the end of the stream.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        #endregion
    }
}
