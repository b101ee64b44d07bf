/*
 * Identifies a category within a menu by its two ids.
 */
using System;

namespace Renrotec.OrderManagement.Data
{
    public class MenuItemCategoryRequest
    {
        public Guid MenuId { get; set; }
        public Guid CategoryId { get; set; }
    }
}
