/*
 * Join row placing a MenuItem in a MenuItemCategory. Both keys are nullable, so a row can exist
 * with either side unset, unlike join rows such as MenuItemTax, whose keys are required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MenuItemCategoryItem
    {
        public MenuItemCategoryItem()
        {
        }
        public System.Guid MenuItemCategoryItemId { get; set; }
        public Nullable<System.Guid> MenuItemCategoryId { get; set; }
        public Nullable<System.Guid> MenuItemId { get; set; }
        public virtual MenuItemCategory MenuItemCategory { get; set; }
        public virtual MenuItem MenuItem { get; set; }
    }
}
