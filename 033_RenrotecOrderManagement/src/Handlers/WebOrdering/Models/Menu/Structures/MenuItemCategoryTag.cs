/*
 * A category tag whose Guid id is not nullable, unlike the component category tag's.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemCategoryTag
    {
        public Guid MenuItemCategoryTagId { get; set; }
        public string TagName { get; set; }
    }
}
