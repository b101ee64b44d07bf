using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.KitchenEngine.Interfaces
{
    /// <summary>
    /// Provide the interface for kitchen transaction.
    /// </summary>
    public interface IKitchenTransaction
    {

        /// <summary>
        /// Get the unique key of the transaction
        /// </summary>
        Guid Key { get; }

        /// <summary>
        /// Get the order transaction number (internal transaction number) of the check.
        /// </summary>
        int TransactionNumber { get; }

        /// <summary>
        /// Get the kitchenCheckNumber
        /// </summary>
        int KitchenCheckNumber { get; }

        /// <summary>
        /// Check number on the point-of-sale side, as opposed to KitchenCheckNumber.
        /// </summary>
        int CheckNumber { get; }

        string AreaName { get; }

        int NumberInParty { get; }

        string ServerNames { get; }

        /// <summary>
        /// Get or set the guest name.
        /// </summary>
        string GuestName { get; set; }

        /// <summary>
        /// Adds a batch of order items to the transaction.
        /// </summary>
        void AddItem(List<OrderItem> items);

        void AddItem(OrderItem item);

        /// <summary>
        /// Called before Send to get the transaction ready for sending.
        /// </summary>
        void PrepareForSend();

        /// <summary>
        /// Send the kitchen transaction.
        /// </summary>
        void Send();

        /// <summary>
        /// Close the kitchen transaction.
        /// </summary>
        void Close();

    }




    /// <summary>
    /// Indicates the transaction type for the kitchen system.
    /// </summary>
    public enum KitchenTransactionType
    {
        /// <summary>
        /// Indicates the new kitchen transaction.
        /// </summary>
        New = 0x01,

        NewTransaction = New,

        /// <summary>
        /// Indicates modify items transaction.
        /// </summary>
        Modify,

        /// <summary>
        /// Indicates delete kitchen transfication.
        /// </summary>
        DeleteItems,

        /// <summary>
        /// Delete check. (Void)
        /// </summary>
        DeleteCheck,
    }
}
