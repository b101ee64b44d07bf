/*
 * Join entity linking one Menu to one MenuItemCategory, with both foreign keys held as required,
 * non-nullable Guids.
 */
using System;

namespace Renrotec.DAL
{
    public partial class MenuMenuCategory
    {
        public System.Guid MenuMenuCategoryId { get; set; }
        public System.Guid MenuId { get; set; }
        public System.Guid MenuItemCategoryId { get; set; }
    
        public virtual MenuItemCategory MenuItemCategory { get; set; }
        public virtual Menu Menu { get; set; }
    }
}
