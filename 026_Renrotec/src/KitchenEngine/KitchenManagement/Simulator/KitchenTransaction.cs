/*
 * Kitchen transaction that accepts every call and does nothing: added items are discarded, and
 * PrepareForSend, Send and Close have no effect. Its properties return fixed values, the GuestName
 * setter ignores what it is given, and only TransactionNumber keeps an assigned value.
 */
namespace Renrotec.KitchenEngine.KitchenManagement.Simulator
{
    #region

    using System;
    using System.Collections.Generic;

    using Renrotec.DAL;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.KitchenEngine.Interfaces;

    #endregion

    public class KitchenTransaction : IKitchenTransaction
    {
        #region Properties

        public Guid Key { get { return Guid.Empty; } }

        public int TransactionNumber { get; set; }

        public int KitchenCheckNumber { get { return 0; } }

        public string GuestName { get { return "Test Simulator"; } set { } }

        public string ServerNames { get { return "Test Simulator"; } }

        public int NumberInParty { get { return 1; } }

        public string AreaName { get { return "Test Simulator"; } }

        /// <summary>
        /// Always int.MaxValue; it is not a number from any check.
        /// </summary>
        public int CheckNumber { get { return int.MaxValue; } }

        #endregion


        public void AddItem(List<OrderItem> items)
        {
        }

        public void AddItem(OrderItem item)
        {
        }


        public void PrepareForSend()
        {
        }

        public void Send()
        {

        }

        public void Close()
        {

        }

    }
}
