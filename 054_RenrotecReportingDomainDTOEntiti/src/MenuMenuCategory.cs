/*
 * Pairs a menu with a menu item category by Guid. Only the category has a navigation property; the
 * menu is held as a bare MenuId.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class MenuMenuCategory
    {
        public System.Guid MenuMenuCategoryId { get; set; }
        public System.Guid MenuId { get; set; }
        public System.Guid MenuItemCategoryId { get; set; }
    
        public virtual MenuItemCategory MenuItemCategory { get; set; }
    }

}
