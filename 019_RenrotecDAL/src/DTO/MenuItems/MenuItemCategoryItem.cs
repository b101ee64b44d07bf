/*
 * Data contract placing one menu item in one category, with the MenuItem object carried alongside
 * its id.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Menu item placed in a category.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemCategoryItem : XMLSerializationBase
    {
        [DataMember]
        public Guid MenuItemCategoryItemId { get; set; }

        /// <summary>
        /// Both ids are plain Guids, so an unset id is Guid.Empty rather than null.
        /// </summary>
        [DataMember]
        public Guid MenuItemCategoryId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public MenuItem MenuItem { get; set; }
    }
}
