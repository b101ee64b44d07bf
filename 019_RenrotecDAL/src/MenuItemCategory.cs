/*
 * Describes a category of menu items. It has a required ntext name, an optional display order,
 * upsell and pre-authorization flags, guest and staff visibility, a background colour and an
 * optional tag. It links to its items, media and menus through collections the constructor starts
 * empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MenuItemCategory
    {
        public MenuItemCategory()
        {
            // AdjustmentReasons is not created here, unlike the other three collections, so it is
            // null on a new object until assigned or loaded.
            this.MenuItemCategoryItems = new HashSet<MenuItemCategoryItem>();
            this.MenuItemCategoryMediaItems = new HashSet<MenuItemCategoryMediaItem>();
            this.MenuMenuCategories = new HashSet<MenuMenuCategory>();
        }
        public System.Guid MenuItemCategoryId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public Nullable<int> DisplayOrder { get; set; }
        public bool ShouldUpSell { get; set; }
        /// <summary>
        /// Optional tag key; MenuItemCategoryTag is the matching navigation, and that tag lists
        /// this category in its MenuItemCategories.
        /// </summary>
        public Nullable<System.Guid> MenuItemCategoryTagId { get; set; }
        public bool IsPaymentPreAuthRequired { get; set; }
        public bool DisplayInGuestUI { get; set; }
        public bool DisplayInStaffUI { get; set; }
        [StringLength(50)]
        public string BackgroundColor { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public virtual MenuItemCategoryTag MenuItemCategoryTag { get; set; }
        public virtual ICollection<MenuItemCategoryItem> MenuItemCategoryItems { get; set; }
        public virtual ICollection<MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; set; }
        public virtual ICollection<MenuMenuCategory> MenuMenuCategories { get; set; }
        public virtual ICollection<AdjustmentReason> AdjustmentReasons { get; set; }
    }
}
