using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.DAL.DTO.OrderItems
{
    /// <summary>
    /// An order scheduled for later: its customer, pick-up and send-to-kitchen times, totals, and
    /// the items or checks it holds.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScheduledOrderDetail
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public int TransactionId { get; set; }

        [DataMember]
        public string ExternalReference { get; set; }

        [DataMember]
        public DTO.Customer.Customer Customer { get; set; }

        [DataMember]
        public DTO.OrderType OrderType { get; set; }

        /// <summary>
        /// Both times are nullable, so a scheduled order may lack either one.
        /// </summary>
        [DataMember]
        public DateTime? PickUpTime { get; set; }

        [DataMember]
        public DateTime? ScheduledSendToKitchenTime { get; set; }

        /// <summary>
        /// A plain int; no set of allowed values is enforced here.
        /// </summary>
        [DataMember]
        public int ScheduleState { get; set; }

        [DataMember]
        public decimal OrderTotal { get; set; }

        [DataMember]
        public decimal DepositedAmount { get; set; }

        /// <summary>
        /// Items and checks are separate lists; this class creates neither, so either may be null.
        /// </summary>
        [DataMember]
        public List<OrderItem> OrderItems { get; set; }

        [DataMember]
        public List<Check> Checks { get; set; }
    }
}
