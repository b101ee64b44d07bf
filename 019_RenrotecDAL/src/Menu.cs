/*
 * Describes a menu: a required ntext name, an optional description and receipt prefix, and the
 * rows that place it in area day parts, attach media, list its categories and apply taxes. The
 * constructor starts all four of these collections empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

namespace Renrotec.DAL
{
    public class Menu
    {
        public Menu()
        {
            this.AreaDayPartMenus = new HashSet<AreaDayPartMenu>();
            this.MenuMediaItems = new HashSet<MenuMediaItem>();
            this.MenuMenuCategories = new HashSet<MenuMenuCategory>();
            this.MenuTaxes = new HashSet<MenuTax>();
        }
    
        public System.Guid MenuId { get; set; }
                [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        /// <summary>
        /// This property has no attributes, so under default mapping it is nullable and has no set
        /// length.
        /// </summary>
        public string ReceiptPrefix { get; set; }
        public virtual ICollection<AreaDayPartMenu> AreaDayPartMenus { get; set; }
        public virtual ICollection<MenuMediaItem> MenuMediaItems { get; set; }
        public virtual ICollection<MenuMenuCategory> MenuMenuCategories { get; set; }
        public virtual ICollection<MenuTax> MenuTaxes { get; set; }
    }
}
