/*
 * Describes a menu item category: display order, upsell and pre-auth flags, visibility in the
 * guest and staff UIs, an optional tag and a colour. Its collections of item links, media items
 * and promo items all start empty in the constructor.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class MenuItemCategory
    {
        public MenuItemCategory()
        {
            this.MenuItemCategoryItems = new List<MenuItemCategoryItem>();
            this.MenuItemCategoryMediaItems = new List<MenuItemCategoryMediaItem>();
            this.PromoItems = new List<PromoItem>();
        }
    
		public System.Guid MenuItemCategoryId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Nullable<int> DisplayOrder { get; set; }
		public bool ShouldUpSell { get; set; }
		public Nullable<System.Guid> MenuItemCategoryTagId { get; set; }
		public bool IsPaymentPreAuthRequired { get; set; }
		/// <summary>
		/// The two display flags are independent, so a category can be shown in both UIs, either
		/// one, or neither.
		/// </summary>
		public bool DisplayInGuestUI { get; set; }
		public bool DisplayInStaffUI { get; set; }
		public System.Guid AccountId { get; set; }
		public string BackgroundColor { get; set; }
	
        public virtual ICollection<MenuItemCategoryItem> MenuItemCategoryItems { get; set; }
        public virtual ICollection<MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; set; }
        public virtual MenuItemCategoryTag MenuItemCategoryTag { get; set; }
        public virtual ICollection<PromoItem> PromoItems { get; set; }
    }
}
