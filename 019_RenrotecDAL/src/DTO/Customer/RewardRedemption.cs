/*
 * Request data for redeeming a loyalty reward against an order item on a given check, naming the
 * card, program and price deduction wanted.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;
namespace Renrotec.DAL.DTO.Customer
{
    [Serializable]
    [DataContract]
    public class RewardRedemption
    {
        [DataMember]
		public String CardNumner { get; set; }

        [DataMember]
        public int CheckNumber { get; set; }

        [DataMember]
        public Guid ProgramId { get; set; }

        [DataMember]
        public decimal RequestedPriceDeduction { get; set; }

        [DataMember]
        public OrderItem OrderItem { get; set; }
    }
}
