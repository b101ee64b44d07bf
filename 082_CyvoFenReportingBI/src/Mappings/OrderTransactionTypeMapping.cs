using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;

namespace CyvoFen.Reporting.BI.Mappings
{
    public class OrderTransactionTypeMapping
    {
        public List<OrderTransactionType> Refunds
        {
            get { return new List<OrderTransactionType>() { OrderTransactionType.Refund }; }
        }
    }
}
