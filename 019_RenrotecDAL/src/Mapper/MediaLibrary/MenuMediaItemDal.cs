/*
 * Maps MenuMediaItem rows through the GenericDal base. It reads all rows or one by key. An insert
 * goes add, pre-insert hook, save, post-insert hook, then returns the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Renrotec.DAL.ObjectRelationalMapper;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class MenuMediaItemDal : GenericDal<MenuMediaItem>
    {
        protected override Func<MenuMediaItem, Guid> PrimaryKeyField
        {
            get
            {
                return mim => mim.MenuMediaItemId;
            }
        }

        public override List<MenuMediaItem> SelectRecordAll()
        {
            return DataContext.MenuMediaItems.Select(mim => mim)
                .ToList();
        }

        public override MenuMediaItem SelectRecordById(Guid id)
        {
            // Returns null when no row has this key.
            return DataContext.MenuMediaItems.Where(mim => mim.MenuMediaItemId.Equals(id))
                .FirstOrDefault();
        }

        public override Guid InsertRecord(MenuMediaItem entity, Guid currentUser)
        {
            // Add runs before the pre-insert hook so the hook's changes are part of the save.
            DataContext.MenuMediaItems.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            return entity.MenuMediaItemId;
        }
    }
}
