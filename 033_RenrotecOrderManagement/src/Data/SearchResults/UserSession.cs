/*
 * Serializable view of a live session for search results, filled from a Common.Session.UserSession
 * by its constructor. The constructor copies ids and times, turns enums into ints, and resolves
 * names through the cache manager's menu items and users. It leaves LocationNumber,
 * GuestIdentifier, Memo, PickupTime, TeamNumber, TeamUsers and DrawerId at their defaults.
 */
using Renrotec.CacheManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.SearchResults
{
    [DataContract]
    public class UserSession
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public int? PreOrderId { get; set; }

        [DataMember]
        public int? TransactionId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public string LocationNumber { get; set; }

        [DataMember]
        public Customer Customer { get; set; }

        [DataMember]
        public string GuestIdentifier { get; set; }

        [DataMember]
        public string Memo { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public List<OrderItem> OrderItems { get; set; }

        [DataMember]
        public decimal DepositedAmount { get; set; }

        [DataMember]
        public int SessionState { get; set; }

        [DataMember]
        public int SessionHandling { get; set; }

        [DataMember]
        public string SessionOwners { get; set; }

        [DataMember]
        public DateTime? PickupTime { get; set; }

        [DataMember]
        public int TeamNumber { get; set; }

        [DataMember]
        public List<DAL.DTO.Teams.TeamUser> TeamUsers { get; set; }

        [DataMember]
        public Guid DrawerId { get; set; }


        public UserSession() { }
        public UserSession(Common.Session.UserSession session)
        {
            this.SessionId = session.SessionId;
            // PreOrderId takes TransactionId only under PreOrder handling, and -1 otherwise. For
            // example, TransactionId 57 gives 57 under PreOrder and -1 under any other handling.
            this.PreOrderId = session.SessionHandling == Common.Session.UserSessionHandling.PreOrder ? session.TransactionId : -1;
            this.TransactionId = session.TransactionId;
            this.LocationId = session.LocationId;
            this.SessionHandling = (int)session.SessionHandling;
            this.StartTime = session.StartTime;
            this.SessionState = (int)session.SessionState;

            // Only the first customer is mapped. An empty Customers list gives null through
            // FirstOrDefault, just as a null list does.
            this.Customer = session.Customers != null ? session.Customers.Select(c => new Customer(c)).FirstOrDefault() : null;
            this.DepositedAmount = session.DepositPaymentTotal;

            // session.Order is read directly, so only its OrderItems may be null, which yields an
            // empty list. A blank DisplayName falls back to the cached menu item's Name, and First
            // throws if no cached item matches. Tax comes from TaxOwed, and the item ids and
            // MenuItemType stay at their defaults.
            this.OrderItems = session.Order.OrderItems == null ? new List<OrderItem>() : session.Order.OrderItems.Select(oi => new OrderItem { MenuItemName = String.IsNullOrEmpty(oi.DisplayName) ? CacheManagement.CacheManager.Instance.MenuItems.Where(mi => mi.MenuItemId == oi.MenuItemId).First().Name : oi.DisplayName, Price = oi.Price, ExtendedPrice = oi.ExtendedPrice, Tax = oi.TaxOwed, Quantity = oi.Quantity }).ToList();
            // Names follow the cache's user order, and owner ids absent from the cache are
            // dropped. No matches give an empty string.
            this.SessionOwners = String.Join(", ", CacheManager.Instance.Users.Where(u => session.Owners.Contains(u.UserId)).Select(u => u.UserName).ToArray());
        }
    }
}
