/*
 * Models one order as XML: identifier, POS terminal, transaction type, status, order type, server,
 * destination, table, customer, parked value, user info, messages and items. The constructor fills
 * Customer, OrderMessages and an empty item list, so a new order has no null children and writes
 * Customer and OrderMessages elements even when they hold no data.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Renrotec.KitchenEngine.LogicControls.Objects
{
    public class Order
    {
        #region Fields
        [XmlElement("ID")]
        public string OrderID { get; set; }
        [XmlElement("PosTerminal")]
        public int PosTerminal { get; set; }
        /// <summary>
        /// Order-level transaction types also include PARK and NUL, which items and condiments do
        /// not have.
        /// </summary>
        [XmlElement("TransType")]
        public Enum.OrderTransType OrderTransType { get; set; }
        [XmlElement("OrderStatus")]
        public Enum.OrderStatus OrderStatus { get; set; }
        [XmlElement("OrderType")]
        public string OrderType { get; set; }
        [XmlElement("ServerName")]
        public string ServerName { get; set; }
        [XmlElement("Destination")]
        public string Destination { get; set; }
        [XmlElement("GuestTable")]
        public int GuestTable { get; set; }
        [XmlElement("Customer")]
        public Customer Customer { get; set; }
        [XmlElement("Parked")]
        public int Parked { get; set; }
        [XmlElement("UserInfo")]
        public string UserInfo { get; set; }
        [XmlElement("OrderMessages")]
        public OrderMessages OrderMessages { get; set; }
        /// <summary>
        /// Each item is written as its own Item element directly under the order, with no wrapping
        /// list element.
        /// </summary>
        [XmlElement("Item")]
        public List<Item> Item { get; set; }

        #endregion
        #region Constructors

        public Order()
        {
            Customer = new Customer();
            OrderMessages = new OrderMessages();
            Item = new List<Item>();
        }

        #endregion

    }
}
