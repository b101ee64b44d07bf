/*
 * Plain in-process record that links an order item to a deal number and a deal price.
 */
using System;

namespace Renrotec.OrderManagement.Data
{
    public class DealItem
    {
        public Guid OrderItemId
        {
            get;
            set;
        }

        public int DealNumber
        {
            get;
            set;
        }

        public decimal DealPrice
        {
            get;
            set;
        }
    }
}
