/*
 * A loyalty program redemption for a customer on a check, against the listed order items and a
 * redeemed amount.
 */
using System;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingLoyaltyRedemption
    {
        public int CheckNumber { get; set; }
        public Guid CustomerId { get; set; }
        public Guid ProgramId { get; set; }
        public Guid[] OrderItemIds { get; set; }
        public decimal RedeemedAmount { get; set; }
    }
}
