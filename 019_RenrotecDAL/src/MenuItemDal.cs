/*
 * Reads and inserts MenuItem rows on GenericDal's per-instance context and answers lookups that
 * follow the link tables. Items reach categories through MenuItemCategoryItems, categories reach
 * menus through MenuMenuCategories, and ProgramEntities tie programs to items by entity id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace Renrotec.DAL
{
    public class MenuItemDal : GenericDal<MenuItem>, IMenuItemDal
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region GenericDal<MenuItem> access members declaration

        protected override Func<MenuItem, Guid> PrimaryKeyField 
        { get { return menuitem => menuitem.MenuItemId; } }

        #endregion

        #region Public Interface implementation

        public override List<MenuItem> SelectRecordAll()
        {
            var menuitems = from menuitem in DataContext.MenuItems
                            select menuitem;

            return menuitems.ToList();
        }

        public override MenuItem SelectRecordById(Guid menuItemId)
        {
            var record = DataContext.MenuItems.Where(x => (x.MenuItemId == menuItemId)).FirstOrDefault();
            return record;
        }

        /// <summary>
        /// Follows the base insert order of attach, pre-insert hook, save and post-insert hook,
        /// then returns the item's id as it stands after the save.
        /// </summary>
        public override Guid InsertRecord(MenuItem entity, Guid currentUser)
        {
            DataContext.MenuItems.Add(entity);

            OnPreInsert(entity, currentUser);

            DataContext.SaveChanges();

            OnPostInsert(entity, currentUser);

            return entity.MenuItemId;
        }

        #endregion

        #region MenuItemDal Definitions

        /// <summary>
        /// Contains narrows the rows in the database, then the in-memory == keeps only an exact,
        /// case-sensitive match; searching for Soup brings back rows Soup and Soup of the Day, and
        /// only Soup is returned.
        /// </summary>
        public MenuItem GetMenuItemByMenuItemName(String menuitemName)
        {
            var menuitem = from menuitems in DataContext.MenuItems
                           where menuitems.Name.Contains(menuitemName)
                           select menuitems;

            return menuitem.AsEnumerable().FirstOrDefault(menuitems => menuitems.Name == menuitemName);
        }

        /// <summary>
        /// Follows the category's MenuItemCategoryItems links to their MenuItem, keeping link order
        /// and repeating an item if it is linked more than once.
        /// </summary>
        public List<MenuItem> GetMenuItemsByMenuItemCategoryId (Guid id)
        {
            List<MenuItem> menuItems = new List<MenuItem>();
            
            var category = DataContext.MenuItemCategories.Where(menuitemcategory => menuitemcategory.MenuItemCategoryId == id).FirstOrDefault();
            var catitems = category.MenuItemCategoryItems;
            foreach (var catitem in catitems)
            {
                menuItems.Add(catitem.MenuItem);
            }

            return menuItems;
        }

        public List<Guid> GetMenuItemIdsByProgramId(Guid programId)
        {
            // The program's entities are joined to menu items by their entity id, so entities of
            // other types give no id.
            var all = from pe in DataContext.ProgramEntities
                      where pe.ProgramId == programId
                      join mi in DataContext.MenuItems
                      on pe.EntityId equals (Guid?)mi.MenuItemId
                      select new { pe, mi };
            // The query runs here at ToList; a menu item tied to the program by two
            // ProgramEntities rows appears twice in the list.
            return all.Select(joined => joined.mi.MenuItemId).ToList();
        }

        public MenuItem GetSiteMenuItem(Guid menuItemId, Guid siteId)
        {
            var menuItem = DataContext.MenuItems.Where(m => (m.MenuItemId == menuItemId)).FirstOrDefault();
            return menuItem;
        }

        /// <summary>
        /// True when any category attached to the menu contains the item; the join and the
        /// existence test run as one query that stops at the first match.
        /// </summary>
        public bool IsMenuItemMemberOfMenu(Guid menuId, Guid menuItemId)
        {
            return (from mmc in DataContext.MenuMenuCategories
                    join mci in DataContext.MenuItemCategoryItems on mmc.MenuItemCategoryId equals mci.MenuItemCategoryId
                    where mmc.MenuId == menuId && mci.MenuItemId == menuItemId
                    select mci).Any();
        }

        #endregion
    }
}
