/*
 * Lookup row for a menu item type with a 50-character Name and EnumName, a 100-character
 * Description and an optional integer code. It lists the MenuItems whose MenuItemTypeId points
 * here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Renrotec.DAL
{
    public class MenuItemType
    {
        public MenuItemType()
        {
            this.MenuItems = new HashSet<MenuItem>();
        }
        public System.Guid MenuItemTypeId { get; set; }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Description { get; set; }
        [Required]
        [StringLength(50)]
        public string EnumName { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public virtual ICollection<MenuItem> MenuItems { get; set; }
    }
}
