/*
 * Container for an order's items plus its tax totals, and a small modifier contract. The item list
 * is shared state guarded by a ReaderWriterLockSlim: queries take the read lock, and add, remove
 * and clear take the write lock, releasing it in finally blocks. Initialize builds the lock and
 * the empty lists and runs from both the constructor and the deserialization hook, because the
 * lock is never serialized. The lock uses the default no-recursion policy, so none of these
 * methods may be called by a thread already inside one of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Threading;
using System.Linq;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.DAL.DTO.OrderItems
{
    [Serializable]
    [DataContract]
    public class Order
    {
        [DataMember]
        public Guid Id { get; set; }

        private object orderItemsKey;

        /// <summary>
        /// Backing list for the items; the OrderItems setter can replace it, even with null.
        /// </summary>
        private List<OrderItem> orderItems;

        /// <summary>
        /// Reads and writes the backing field directly without rwlOrderItems, so callers get the
        /// live list rather than a copy and share it with the locked methods.
        /// </summary>
        [DataMember]
        public List<OrderItem> OrderItems
        {
            get { return orderItems; }
            set { orderItems = value; }
        }

        /// <summary>
        /// Copies the items into a new list under the read lock, so later changes to the order do
        /// not alter the result; a null list yields an empty one.
        /// </summary>
        public List<OrderItem> GetOrderItemList()
        {
            try
            {
                rwlOrderItems.EnterReadLock();

                var items = new List<OrderItem>();

                if (orderItems != null)
                {
                    items.AddRange(orderItems);
                }

                return items;
            }
            finally
            {
                rwlOrderItems.ExitReadLock();
            }
        }

        [DataMember]
        public Guid DayPartId { get; set; }

        [DataMember]
        public decimal TotalTax { get; set; }

        [DataMember]
        public OrderTransactionType TransactionType { get; set; }

        /// <summary>
        /// aka AlcoholOwed - amount of Tax (usually alcohol tax) flagged as being owed
        /// until the check is closed
        /// </summary>
        [DataMember]
        public Decimal TaxOwed { get; set; }

        /// <summary>
        /// aka AlcoholForgiven- amount of Tax (usually alcohol tax) flagged as being forgiven
        /// set if an order is requested to be destroyed (but not removed from a party's record) 
        /// </summary>
        [DataMember]
        public Decimal TaxForgiven { get; set; }

        /// <summary>
        /// Total tax irrespective of who owed it
        /// </summary>
        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public List<CheckTax> Taxes { get; set; }

        /// <summary>
        /// Excluded from every serializer named here, so a deserialized Order would have no lock
        /// unless OnDeserializing rebuilt it.
        /// </summary>
        [System.NonSerialized]
        [XmlIgnore]
        [IgnoreDataMember]
        private ReaderWriterLockSlim rwlOrderItems = new ReaderWriterLockSlim();

        /// <summary>
        /// Runs before member values are read, so the fresh lock survives while the empty lists are
        /// overwritten by whatever the payload carries.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
            rwlOrderItems = new ReaderWriterLockSlim();

            orderItemsKey = new object();

            orderItems = new List<OrderItem>();
            Taxes = new List<CheckTax>();
        }

        public Order()
        {
            Initialize();
        }

        /// <summary>
        /// Uses OrderItem equality through List.Contains; unlike the Guid and string overloads,
        /// exceptions are not caught here.
        /// </summary>
        public bool Contains(OrderItem oi)
        {
            try
            {
                rwlOrderItems.EnterReadLock();
                return orderItems.Contains(oi);
            }
            finally
            {
                rwlOrderItems.ExitReadLock();
            }
        }

        public bool Contains(Guid orderItemId)
        {
            var retVal = false;

            try
            {
                rwlOrderItems.EnterReadLock();

                // Any exception while searching is logged and the method returns false.
                retVal = orderItems.Where(oi => oi.OrderItemId == orderItemId).Any();
            }
            catch (Exception x)
            {
                Log.ErrorFormat("Contains(Guid) Exception = {0}", x.Message);
            }
            finally
            {
                rwlOrderItems.ExitReadLock();
            }

            return retVal;
        }

        public bool Contains(string orderItemId)
        {
            var retVal = false;

            try
            {
                rwlOrderItems.EnterReadLock();

                // The string is parsed once per element inside the lambda; an empty list returns
                // false without parsing, while a malformed string throws FormatException, which is
                // logged and yields false.
                retVal = orderItems.Where(oi => oi.OrderItemId == new Guid(orderItemId)).Any();
            }
            catch (Exception x)
            {
                Log.ErrorFormat("Contains(string) Exception = {0}", x.Message);
            }
            finally
            {
                rwlOrderItems.ExitReadLock();
            }

            return retVal;
        }

        /// <summary>
        /// Returns the first item with that id, or null when none matches or the search throws.
        /// </summary>
        public OrderItem GetOrderItem(Guid orderItemId)
        {
            OrderItem retVal = null;

            try
            {
                rwlOrderItems.EnterReadLock();

                retVal = orderItems.Where(oi => oi.OrderItemId == orderItemId).FirstOrDefault();
            }
            catch (Exception x)
            {
                Log.ErrorFormat("GetOrderItem() Exception = {0}", x.Message);
            }
            finally
            {
                rwlOrderItems.ExitReadLock();
            }

            return retVal;
        }

        public void AddOrderItems(IEnumerable<OrderItem> items)
        {
            try
            {
                rwlOrderItems.EnterWriteLock();

                // Each added item is already in the list for later checks, so repeats within the
                // batch are added only once.
                foreach (var newOrderItem in items)
                {
                    if (!orderItems.Contains(newOrderItem))
                    {
                        orderItems.Add(newOrderItem);
                    }
                }
            }
            finally
            {
                rwlOrderItems.ExitWriteLock();
            }
        }

        public bool AddOrderItem(OrderItem item)
        {
            var retVal = false;

            try
            {
                rwlOrderItems.EnterWriteLock();

                // True only when the item was not already present and got added.
                if (!orderItems.Contains(item))
                {
                    orderItems.Add(item);
                    retVal = true;
                }
            }
            finally
            {
                rwlOrderItems.ExitWriteLock();
            }

            return retVal;
        }

        public bool RemoveOrderItem(OrderItem item)
        {
            var isRemoved = false;

            try
            {
                rwlOrderItems.EnterWriteLock();

                // List.Remove drops only the first equal entry, so a duplicate placed through
                // OrderItems would stay.
                if (orderItems.Contains(item))
                {
                    orderItems.Remove(item);
                    isRemoved = true;
                }
            }
            finally
            {
                rwlOrderItems.ExitWriteLock();
            }

            return isRemoved;
        }

        public void RemoveOrderItems(IEnumerable<OrderItem> items)
        {
            try
            {
                rwlOrderItems.EnterWriteLock();

                // Items not present are skipped silently.
                foreach (var orderItem in items)
                {
                    if (orderItems.Contains(orderItem))
                    {
                        orderItems.Remove(orderItem);
                    }
                }
            }
            finally
            {
                rwlOrderItems.ExitWriteLock();
            }
        }

        public void ClearOrderItems()
        {
            try
            {
                rwlOrderItems.EnterWriteLock();
                orderItems.Clear();
            }
            finally
            {
                rwlOrderItems.ExitWriteLock();
            }
        }

        public int GetOrderItemCount()
        {
            try
            {
                rwlOrderItems.EnterReadLock();
                return orderItems.Count;
            }
            finally
            {
                rwlOrderItems.ExitReadLock();
            }
        }

        /// <summary>
        /// log4net logger named after Order, shared by all instances.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// Data contract that carries only a modifier id.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OrderItemModifier
    {
        [DataMember]
        public Guid OrderItemModifierId { get; set; }

    }
}
