/*
 * Maps MenuItemCategoryMediaItem rows through the GenericDal base. It reads all rows or one row by
 * key. An insert adds the row, runs the pre-insert hook, saves, runs the post-insert hook and
 * returns the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Renrotec.DAL.ObjectRelationalMapper;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class MenuItemCategoryMediaItemDal : GenericDal<MenuItemCategoryMediaItem>
    {
        protected override Func<MenuItemCategoryMediaItem, Guid> PrimaryKeyField
        {
            get
            {
                return mim => mim.MenuItemCategoryMediaItemId;
            }
        }

        public override List<MenuItemCategoryMediaItem> SelectRecordAll()
        {
            return DataContext.MenuItemCategoryMediaItems.Select(mim => mim).ToList();
        }

        public override MenuItemCategoryMediaItem SelectRecordById(Guid id)
        {
            // Returns null when no row has this key.
            return DataContext.MenuItemCategoryMediaItems.Where(mim => mim.MenuItemCategoryMediaItemId.Equals(id)).FirstOrDefault();
        }
        
        public override Guid InsertRecord(MenuItemCategoryMediaItem entity, Guid currentUser)
        {
            // The row is added before the pre-insert hook, so SaveChanges writes any values the
            // hook puts on it.
            DataContext.MenuItemCategoryMediaItems.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            return entity.MenuItemCategoryMediaItemId;
        }
    }
}
