/*
 * Reads and inserts Menu rows through the context that GenericDal owns, so every menu returned
 * stays tracked by that context until the instance is disposed. Lookups by id and by name return
 * null when nothing matches. Inserts run the pre- and post-insert hooks around a single
 * SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class MenuDal : GenericDal<Menu>
    {

        #region GenericDal<Menu> access members declaration

        protected override Func<Menu, Guid> PrimaryKeyField
        { get { return menu => menu.MenuId; } }


        #endregion

        #region Public Interface implementation

        /// <summary>
        /// Loads every menu into a list in one query; an empty table gives an empty list, not null.
        /// </summary>
        public override List<Menu> SelectRecordAll()
        {
            var menus = from menu in DataContext.Menus
                         select menu;

            return menus.ToList();
        }

        public override Menu SelectRecordById(Guid id)
        {
            var record = from menu in DataContext.Menus
                         where menu.MenuId == id
                         select menu;

            return record.FirstOrDefault();
        }

        /// <summary>
        /// Adds the menu before OnPreInsert, so the hook sees an entity already attached to the
        /// context; the id is read only after SaveChanges.
        /// </summary>
        public override Guid InsertRecord(Menu entity, Guid currentUser)
        {
            DataContext.Menus.Add(entity);

            OnPreInsert(entity, currentUser);

            DataContext.SaveChanges();

            OnPostInsert(entity, currentUser);

            return entity.MenuId;
        }

        #endregion

        #region MenuDal Definitions

        public Menu GetMenuByMenuName(String menuName)
        {
            // Name match is exact, made in memory because the database cannot compare ntext for
            // equality; with duplicate names, whichever row comes first is returned, and null when
            // none match.
            var menu = from menus in DataContext.Menus
                       where menus.Name.Contains(menuName)
                       select menus;

            return menu.AsEnumerable().FirstOrDefault(menus => menus.Name == menuName);
        }
        
        #endregion
    }
}
