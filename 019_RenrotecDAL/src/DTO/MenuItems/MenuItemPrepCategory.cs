using System;

namespace Renrotec.DAL.DTO.MenuItems
{
    /// <summary>
    /// The associted menu item prepcategory data
    /// </summary>
    [Serializable]
    public class MenuItemPrepCategory
    {
        /// <summary>
        /// The MenuItemPrepCategoryId
        /// </summary>
        public Guid MenuItemPrepCategoryId { get; set; }
        /// <summary>
        /// The PrepCategoryId
        /// </summary>
        public Guid PrepCategoryId { get; set; }
        /// <summary>
        /// PrepTimeInSeconds
        /// </summary>
        public int PrepTimeInSeconds { get; set; }
        /// <summary>
        /// The ExternalCode int value.
        /// </summary>
        public int? ExternalCode { get; set; }
    }
}
