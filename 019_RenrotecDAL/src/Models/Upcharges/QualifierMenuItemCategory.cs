using System;

namespace Renrotec.DAL.Models.Upcharges
{
    /// <summary>
    /// This is an analog of the ~Upcharge tables for qualifiers.  
    /// </summary>
    public class QualifierMenuItemCategory
    {
        public QualifierMenuItemCategory()
        {
        }

        public System.Guid QualifierMenuItemCategoryId { get; set; }

        public System.Guid QualifierId { get; set; }
        /// <summary>
        /// The MenuItemCategory that contains the candidate MenuItems for upcharging.
        /// </summary>
        public System.Guid MenuItemCategoryId { get; set; }

        /// <summary>
        /// These two flags tell whether the category's menu items can be upcharged as components,
        /// as serving options, or both.
        /// </summary>
        public bool IsUpchargeComponent { get; set; }

        public bool IsUpchargeServingOption { get; set; }

        public virtual MenuItemCategory MenuItemCategory { get; set; }
    }
}
