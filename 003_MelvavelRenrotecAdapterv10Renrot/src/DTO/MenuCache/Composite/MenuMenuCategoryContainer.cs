/*
 * Links one collapsed menu item category into a menu, together with a featured flag. The
 * constructor fills the category with an empty object: its id is Guid.Empty and its external code
 * is null.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class MenuMenuCategoryContainer
    {
        public MenuMenuCategoryContainer()
        {
            MenuItemCategory = new CollapsedMenuItemCategory();
        }
        [DataMember]public CollapsedMenuItemCategory MenuItemCategory { get; set; }
        [DataMember] public bool IsFeatured { get; set; }
    }
}
