/*
 * Holds split order items as two lists, one of added items and one of updated items, both filled
 * in the constructor.
 */
using System.Collections.Generic;
using System.Linq;

using Renrotec.DAL.DTO.OrderItems;

namespace CyvoFen.OrderEntry.CalculationEngine
{
    public class OrderItemSplitResults
    {
        public List<OrderItem> AddedItems { get; private set; }
        public List<OrderItem> UpdatedItems { get; private set; }
        
        public OrderItemSplitResults(IEnumerable<OrderItem> addedItems, IEnumerable<OrderItem> updatedItems)
        {
            // ToList snapshots each sequence into a new list, so later changes to the source do
            // not show here; a null argument throws.
            AddedItems = addedItems.ToList();
            UpdatedItems = updatedItems.ToList();
        }
    }
}
