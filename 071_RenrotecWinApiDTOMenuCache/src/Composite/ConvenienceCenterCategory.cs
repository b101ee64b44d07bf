/*
 * Defines a serializable convenience-center category with its ordered menu-item links. Each link
 * names a menu item and an optional display order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class ConvenienceCenterCategory
    {
        /// <summary>
        /// Starting with an empty collection lets callers add links right away without a null
        /// check.
        /// </summary>
        public ConvenienceCenterCategory()
        {
            ConvenienceCenterCategoryMenuItems = new List<ConvenienceCenterCategoryMenuItem>();
        }

        [DataMember]
        public Guid ConvenienceCenterCategoryId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        /// <summary>
        /// The collection is declared virtual, so a subclass can override it.
        /// </summary>
        [DataMember]
        public virtual ICollection<ConvenienceCenterCategoryMenuItem> ConvenienceCenterCategoryMenuItems { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ConvenienceCenterCategoryMenuItem
    {
        /// <summary>
        /// These two ids have no DataMember, so a serialized link carries only MenuItemId and
        /// DisplayOrder.
        /// </summary>
        public Guid ConvenienceCenterCategoryMenuItemId { get; set; }
        public Guid ConvenienceCenterCategoryId { get; set; }
        [DataMember]
        public Guid MenuItemId { get; set; }
        /// <summary>
        /// This is nullable, so a link can have no display order at all.
        /// </summary>
        [DataMember]
        public int? DisplayOrder { get; set; }
    }
}
