/*
 * Identifies a single item within a menu by its menu and item ids.
 */
using System;

namespace Renrotec.OrderManagement.Data
{
    public class MenuItemRequest
    {
         public Guid MenuId { get; set; }
         public Guid ItemId { get; set; }
    }
}
