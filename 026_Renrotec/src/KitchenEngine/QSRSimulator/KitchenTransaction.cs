using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.Localization;
using Renrotec.KitchenEngine.Interfaces;

namespace Renrotec.KitchenEngine.QSRSimulator
{
    /// <summary>
    /// Represents A Kitchen Transaction for the QSR Simulator.
    /// </summary>
    public class KitchenTransaction : IKitchenTransaction
    {

        #region Public Properties

        /// <summary>
        /// Every simulator transaction returns the same empty key, so the key cannot tell two of
        /// them apart.
        /// </summary>
        public Guid Key { get { return Guid.Empty; } }
        /// <summary>
        /// The only settable value that is also kept; all other values are fixed test data.
        /// </summary>
        public int TransactionNumber { get; set; }
        public int KitchenCheckNumber { get{return 0;} }
        /// <summary>
        /// The setter discards the value, so a guest name assigned here never reads back.
        /// </summary>
        public string GuestName { get { return "Test Simulator"; } set { } }
        public string ServerNames { get { return "Test Simulator"; } }
        public int NumberInParty { get { return 1; } }
        public string AreaName { get { return "Test Simulator"; } }
        /// <summary>
        /// The largest int, which keeps this test check number distinct from ordinary check
        /// numbers.
        /// </summary>
        public int CheckNumber { get { return int.MaxValue; } }
        #endregion


        #region Public Methods

        /// <summary>
        /// Adds a list of order items to the transaction
        /// </summary>
        /// <param name="items">List of Order Items</param>
        public void AddItem(List<OrderItem> items)
        {
        }

        /// <summary>
        /// Adds an order item to the transaction
        /// </summary>
        /// <param name="item">Order Item</param>
        public void AddItem(OrderItem item)
        {
        }

        /// <summary>
        /// Prepares the Transaction for Send
        /// </summary>
        public void PrepareForSend()
        {
        }

        /// <summary>
        /// Sends the Transaction to the Kitchen
        /// </summary>
        public void Send()
        {
        }

        /// <summary>
        /// Closes the Transaction
        /// </summary>
        public void Close()
        {
        }

        #endregion
    }
}
