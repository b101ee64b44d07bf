/*
 * Serializable menu contracts built on CollapsedMenu, which holds only the menu id and an optional
 * external code. Menu adds a name, a description and attached media items, and
 * CollapsedMenuDefinition adds menu categories. Menus wraps a list of Menu and implements
 * ICompositeEntity<Menu> through SetList, which swaps in the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class Menus : ICompositeEntity<Menu>
    {
        public Menus()
        {
            Menu = new List<Menu>();
        }

        public void SetList(System.Collections.Generic.List<Menu> list)
        {
            this.Menu = list;
        }

        [DataMember]
        public System.Collections.Generic.List<Menu> Menu { get; set; }
    }

    [DataContract]
    [Serializable]
    public class Menu : CollapsedMenu
    {
        /// <summary>
        /// Creates an empty media wrapper so MenuMediaItems is non-null on new objects.
        /// Deserialization skips this constructor, so the value then depends on the data.
        /// </summary>
        public Menu()
        {
            MenuMediaItems = new MenuMediaItems();
        }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
         
        [DataMember]
        public MenuMediaItems MenuMediaItems { get; set; }
    }

    [DataContract]
    [Serializable]
    public class CollapsedMenuDefinition : CollapsedMenu
    {
        [DataMember]
        public MenuMenuCategories MenuMenuCategories { get; set; }
    }

    [DataContract]
    [Serializable]
    public class CollapsedMenu
    {
        [DataMember]
        public System.Guid MenuId { get; set; }
        /// <summary>
        /// Nullable, so a menu without an external code is written as nil. Both Menu and
        /// CollapsedMenuDefinition inherit it.
        /// </summary>
        [DataMember]
        public int? ExternalCode { get; set; }
    }
}
