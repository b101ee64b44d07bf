/*
 * Tag record with a required ntext TagName. Each MenuItemCategory can point at one tag through its
 * optional MenuItemCategoryTagId, and the tag collects those categories here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MenuItemCategoryTag
    {
        public MenuItemCategoryTag()
        {
            this.MenuItemCategories = new HashSet<MenuItemCategory>();
        }
        public System.Guid MenuItemCategoryTagId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string TagName { get; set; }
        public virtual ICollection<MenuItemCategory> MenuItemCategories { get; set; }
    }
}
