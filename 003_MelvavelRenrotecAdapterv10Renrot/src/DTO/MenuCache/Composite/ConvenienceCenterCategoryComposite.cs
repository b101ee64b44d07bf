/*
 * Describes one convenience center category with its id, name, description, display order and the
 * menu items linked to it. The constructor starts the item collection as an empty list, so items
 * can be added right away. The property is typed as ICollection and is virtual, so any collection
 * can be assigned to it and a derived type can override it.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ConvenienceCenterCategory
    {
        public ConvenienceCenterCategory()
        {
            ConvenienceCenterCategoryMenuItems = new List<ConvenienceCenterCategoryMenuItem>();
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ConvenienceCenterCategoryId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DisplayOrder { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public virtual ICollection<ConvenienceCenterCategoryMenuItem> ConvenienceCenterCategoryMenuItems { get; set; }
    }
}
