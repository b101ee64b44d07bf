using System.Linq;
using System.Reflection;
using Renrotec.DAL.DTO.OrderItems;
using log4net;

namespace Renrotec.TaxEngine.Management.Strategies
{
    internal class OrderItemTaxRecalculator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void RecalculateTax(OrderItem orderItem)
        {
            foreach (var orderItemTax in orderItem.Taxes)
            {
                RecalculateOrderItemTax(orderItem, orderItemTax);
            }
            // Sums only after every tax is updated. An empty tax list gives 0.
            orderItem.Tax = orderItem.Taxes.Sum(t => t.Tax);
        }

        private void RecalculateOrderItemTax(OrderItem orderItem, OrderItemTax orderItemTax)
        {
            decimal taxRate = orderItemTax.TaxRate;

            // Divides the line price back to one unit, e.g. 9.00 over quantity 3 gives 3.00. A
            // zero quantity throws DivideByZeroException.
            var perItemPrice = orderItem.TaxablePrice/orderItem.Quantity;
            var extendedTaxAmount = TaxMath.GetExtendedTaxAmount(perItemPrice, orderItem.Quantity, taxRate);
            
            orderItemTax.UpdateTaxAmount(extendedTaxAmount, orderItem.TaxExempt);
            
        }
    }
}
