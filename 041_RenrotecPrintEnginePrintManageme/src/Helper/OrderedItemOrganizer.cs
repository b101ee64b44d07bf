using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Core.DTO.Data;

namespace Renrotec.PrintEngine.PrintManagement.Helper
{
    /// <summary>
    /// Orders the item lines of a receipt or kitchen ticket by the given options: like items are
    /// merged into one line (quantities and amounts added up), and the seat number is added to
    /// the item name when grouping by seat.
    /// </summary>
    public class OrderedItemOrganizer
    {
        private readonly ItemOrganizerOptions _options;

        public OrderedItemOrganizer(ItemOrganizerOptions options)
        {
            _options = options;
        }

        public List<OrderedMenuItem> GetItemListForOutput(List<OrderedMenuItem> items)
        {
            return Organize(items);
        }

        public List<OrderedMenuItem> GetItemComponentListForOutput(List<OrderedMenuItem> items)
        {
            return Organize(items);
        }

        private bool Has(ItemOrganizerOptions option)
        {
            return (_options & option) == option;
        }

        private List<OrderedMenuItem> Organize(List<OrderedMenuItem> items)
        {
            var output = new List<OrderedMenuItem>();
            var lines = new Dictionary<string, OrderedMenuItem>();
            foreach (var item in items)
            {
                if (!Has(ItemOrganizerOptions.ConsolidateLikeItems))
                {
                    output.Add(WithSeat(item));
                    continue;
                }

                OrderedMenuItem line;
                var key = LikeKey(item);
                if (lines.TryGetValue(key, out line))
                {
                    line.Quantity += item.Quantity;
                    line.ExtendedPrice += item.ExtendedPrice;
                    line.AdjustedPrice += item.AdjustedPrice;
                    line.Tax += item.Tax;
                    for (var i = 0; i < line.Adjustments.Count; i++)
                    {
                        line.Adjustments[i].UnitPrice += item.Adjustments[i].UnitPrice;
                        line.Adjustments[i].ExtendedPrice += item.Adjustments[i].ExtendedPrice;
                    }
                }
                else
                {
                    line = WithSeat((OrderedMenuItem)item.Clone());
                    lines.Add(key, line);
                    output.Add(line);
                }
            }
            return output;
        }

        private OrderedMenuItem WithSeat(OrderedMenuItem item)
        {
            if (Has(ItemOrganizerOptions.GroupBySeatNumber) && !string.IsNullOrEmpty(item.SeatNumber))
                item.Name = string.Format("{0} (Seat {1})", item.Name, item.SeatNumber);
            return item;
        }

        /// <summary>
        /// Items are alike when they have the same name, components, serving options, adjustments
        /// and memos; the seat counts when grouping by seat, the unit price when unique by price.
        /// </summary>
        private string LikeKey(OrderedMenuItem item)
        {
            Func<IEnumerable<OrderedItem>, string> names = list => string.Join(",", (list ?? Enumerable.Empty<OrderedItem>()).Select(i => i.Name));
            return string.Join("|",
                item.Name,
                names(item.Components),
                string.Join(",", (item.Components ?? new List<Component>()).Select(c => names(c.ServingOptions))),
                names(item.ServingOptions),
                names(item.Adjustments),
                string.Join(",", item.Memos ?? new List<string>()),
                Has(ItemOrganizerOptions.GroupBySeatNumber) ? item.SeatNumber : string.Empty,
                Has(ItemOrganizerOptions.UniqueByPrice) ? item.UnitPrice.ToString() : string.Empty);
        }
    }
}
