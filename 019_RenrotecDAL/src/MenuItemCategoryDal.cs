/*
 * Data access for MenuItemCategory on GenericDal, adding an exact-name lookup to the key and
 * full-table reads. Inserts go in this order: Add, the pre-insert hook, the save, then the
 * post-insert hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL
{
    public class MenuItemCategoryDal : GenericDal<MenuItemCategory>
    {
        protected override Func<MenuItemCategory, Guid> PrimaryKeyField
        {
            get { return menuitemcategory => menuitemcategory.MenuItemCategoryId; }
        }

        public override List<MenuItemCategory> SelectRecordAll()
        {
            return DataContext.MenuItemCategories.Select(menuitemcategory => menuitemcategory).ToList();
        }

        public override MenuItemCategory SelectRecordById(Guid id)
        {
            return DataContext.MenuItemCategories.Where(menuitemcategory => menuitemcategory.MenuItemCategoryId == id).FirstOrDefault();
        }

        public override Guid InsertRecord(MenuItemCategory entity, Guid currentUser)
        {
            DataContext.MenuItemCategories.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);

            return entity.MenuItemCategoryId;
        }

        public MenuItemCategory GetMenuItemCategoryByMenuItemName(string menuitemcategoryName)
        {
            // Contains narrows the candidates inside the database query, and AsEnumerable moves
            // the remaining rows into memory. The C# == then keeps only an exact ordinal match:
            // for "Tea", both "Iced Tea" and "Tea" pass the first filter, but only "Tea" is
            // returned, and null if neither exists.
            return DataContext.MenuItemCategories.Where(menuitemcategory => menuitemcategory.Name.Contains(menuitemcategoryName)).AsEnumerable().FirstOrDefault(menuitemcategory => menuitemcategory.Name == menuitemcategoryName);
        }
    }
}
