/*
 * Orders an order item's components for kitchen display. The constructor fills each component's
 * menu reference and serving-option details from the menu configuration. GetListSortedByCategory
 * relies on those fields: it puts components without an "ONTHESIDE" serving option first and the
 * tagged ones last, each part grouped by component category.
 */
using System.Collections.Generic;

namespace Renrotec.KitchenEngine.QSRAdapter
{
    using System.Linq;

    using Renrotec.DAL;
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.DTO.OrderItems;

    internal class OrderItemComponentSorter
    {
        private readonly OrderEntryConfiguration _configuration;
        private readonly List<OrderItemComponent> components = new List<OrderItemComponent>();

        public OrderItemComponentSorter(OrderEntryConfiguration configuration, IEnumerable<OrderItemComponent> list)
        {
            _configuration = configuration;
            foreach (var c in list)
            {
                // The sort reads ComponentCategoryId and KitchenDisplayOrder through this
                // reference, so it depends on this step having run.
                c.ComponentReference = configuration.Menu.Components[c.ComponentId];
                if (c.MenuItemComponentServingOptions.Any())
                {
                    foreach (var s in c.MenuItemComponentServingOptions)
                    {
                        DAL.DTO.MenuItems.ServingOption sv;
                        // A serving option missing from the menu is skipped and keeps whatever
                        // code, order and tag it already had.
                        if (configuration.Menu.ServingOptions.TryGetValue(s.ServingOptionId, out sv))
                        {
                            // A missing external code is stored as 0.
                            s.ExternalCode = sv.ExternalCode ?? 0;
                            s.DisplayOrder = sv.DisplayOrder;
                            if (sv.ServingOptionCategory.ServingOptionCategoryTag != null)
                            {
                                s.CategoryTagName = sv.ServingOptionCategory.ServingOptionCategoryTag.TagName;
                            }
                        }
                    }
                }
                this.components.Add(c);
            }
        }

        public List<OrderItemComponent> GetListSortedByCategory()
        {
            var res = new List<OrderItemComponent>();
            //OnTheSide
            var list = this.components.Select(oi => new { oi, tag = oi.MenuItemComponentServingOptions.Where(t => t.CategoryTagName == "ONTHESIDE").Select(t => t.CategoryTagName) })
                .Select(a => new { OrderItem = a.oi, ServingOptionCategory = a.tag.FirstOrDefault() });

            // A component counts as on the side when any of its serving options has that tag name.
            // Groups are ordered by their category's DisplayOrder. Example: A is in a category of
            // order 2, C in one of order 1, and B is on the side; this loop yields C then A, and
            // the next loop adds B.
            foreach (var categoryGroup in list.Where(c => c.ServingOptionCategory != "ONTHESIDE").GroupBy(c => c.OrderItem.ComponentReference.ComponentCategoryId).Select(categoryGroup => new { categoryGroup.Key, SortKey = _configuration.Menu.ComponentCategories[categoryGroup.First().OrderItem.ComponentReference.ComponentCategoryId].DisplayOrder, Members = categoryGroup.ToList() }).OrderBy(g => g.SortKey))
            {
                // OrderBy is stable, so equal KitchenDisplayOrder values keep their input order.
                foreach (var c in categoryGroup.Members.OrderBy(c => c.OrderItem.ComponentReference.KitchenDisplayOrder))
                {
                    res.Add(c.OrderItem);
                }
            }

            // This is the same grouping for on-the-side components only, so they always follow all
            // the others.
            foreach (var categoryGroup in list.Where(c => c.ServingOptionCategory == "ONTHESIDE").GroupBy(c => c.OrderItem.ComponentReference.ComponentCategoryId).Select(categoryGroup => new { categoryGroup.Key, SortKey = _configuration.Menu.ComponentCategories[categoryGroup.First().OrderItem.ComponentReference.ComponentCategoryId].DisplayOrder, Members = categoryGroup.ToList() }).OrderBy(g => g.SortKey))
            {
                foreach (var c in categoryGroup.Members.OrderBy(c => c.OrderItem.ComponentReference.KitchenDisplayOrder))
                {
                    res.Add(c.OrderItem);
                }
            }

            return res;
        }
    }
}
