/*
 * Stores one value of an ItemAttribute as a string, attached to a menu item, a component category
 * or neither, since both of those ids are nullable.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class ItemAttributeValue : Entity
    {
        public Guid ItemAttributesValueId { get; set; }
        public string Value { get; set; }
        public Guid ItemAttributeId { get; set; }
        public Guid? MenuItemId { get; set; }
        public Guid? ComponentCategoryId { get; set; }


        /// <summary>
        /// Virtual navigations can be loaded lazily when the context creates proxies.
        /// </summary>
        public virtual ComponentCategory ComponentCategory { get; set; }
        public virtual ItemAttribute ItemAttribute { get; set; }
        public virtual MenuItem MenuItem { get; set; }
    }
}
