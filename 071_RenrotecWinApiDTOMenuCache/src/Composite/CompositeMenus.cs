/*
 * Holds menu records and menu references. Menus wraps a list of Menu entries, each constructed
 * with an empty media collection. CollapsedMenu names a menu by id alone, and
 * CollapsedMenuDefinition extends it with the menu's category layout, which is null until
 * assigned.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class Menus : ICompositeEntity<Menu> 
    {
        #region ICompositeEntity<Menu> Members

        public Menus()
        {
            Menu = new List<Menu>();
        }

        public void SetList(List<Menu> list)
        {
            this.Menu = list;
        }

        public List<Menu> Menu { get; set; }

        #endregion
    }

    public class Menu  {

        public Menu() 
        {
            MenuMediaItems = new MenuMediaItems();
        }

        public System.Guid MenuId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MenuMediaItems MenuMediaItems { get; set; }
    }


    public class CollapsedMenuDefinition : CollapsedMenu
    {
        public MenuMenuCategories MenuMenuCategories { get; set; }
    }

    public class CollapsedMenu 
    {
        public System.Guid MenuId { get; set; }
    }


} //end
