/*
 * Describes a menu along with the area and day-part pairings it appears in, its item categories,
 * pricing overrides and media. The constructor creates the first three collections empty, and
 * MediaItems stays null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class Menu
    {

        public Menu()
        {
            AreaDayPartMenus = new List<AreaDayPartMenu>();
            MenuItemCategories = new List<MenuItemCategory>();
            PricingOverrideJunctions = new List<Renrotec.Integration.DTO.Pricing.PricingOverrideJunction>();
        }

        [Key]
        public Guid MenuId { get; set; }  //Menu_Id
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Tagged with the AreaDayPartMenus name; AreaDayPartMenu also keeps its own
        /// MenuDisplayOrder on each row.
        /// </summary>
        [JoinTableProperty(Name="AreaDayPartMenus")]
        public int DisplayOrder { get; set; }
        
        
        public virtual ICollection<AreaDayPartMenu> AreaDayPartMenus { get; set; }
        /// <summary>
        /// The MenuMenuCategories name is also used on MenuItemCategory.Menus and matches the
        /// MenuMenuCategory link class.
        /// </summary>
        [JoinTable("MenuMenuCategories")]
        public virtual ICollection<MenuItemCategory> MenuItemCategories { get; set; }
        public virtual ICollection<Renrotec.Integration.DTO.Pricing.PricingOverrideJunction> PricingOverrideJunctions { get; set; }
        [JoinTable("MenuMediaItems")]
        public virtual ICollection<MediaItem> MediaItems { get; set; }
      
    }
}
