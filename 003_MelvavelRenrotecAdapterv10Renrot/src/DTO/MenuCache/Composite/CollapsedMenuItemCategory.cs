/*
 * Serializable data contract for a menu item category in collapsed form: the category id, an
 * optional external code, and the container that holds the category's item list.
 */
using System;
using System.Runtime.Serialization;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class CollapsedMenuItemCategory
    {
      
        [DataMember]
        public System.Guid MenuItemCategoryId { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }
       
      [DataMember]
        public MenuItemCategoryItems MenuItemCategoryItems { get; set; }
    }
}
