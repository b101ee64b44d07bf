/*
 * Data contract carrying a menu item category tag's id and name.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class MenuItemCategoryTag : XMLSerializationBase
    {
        /// <summary>
        /// This id matches the optional MenuItemCategoryTagId on MenuItemCategory.
        /// </summary>
        [DataMember]
        public Guid MenuItemCategoryTagId { get; set; }

        [DataMember]
        public string TagName { get; set; }
    }
}
