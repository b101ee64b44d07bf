/*
 * Reads the rows linking menu items to media items, either all of them or one by key. A link is
 * inserted by adding it, running the inherited hooks around SaveChanges and returning its
 * MenuItemMediaItemId.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class MenuItemMediaItemDal : GenericDal<MenuItemMediaItem>
    {
        protected override Func<MenuItemMediaItem, Guid> PrimaryKeyField
        {
            get
            {
                return mim => mim.MenuItemMediaItemId;
            }
        }

        public override List<MenuItemMediaItem> SelectRecordAll()
        {
            return DataContext.MenuItemMediaItems.Select(mim => mim).ToList();
        }

        public override MenuItemMediaItem SelectRecordById(Guid id)
        {
            // FirstOrDefault gives null when no link row has this id.
            return DataContext.MenuItemMediaItems.Where(mim => mim.MenuItemMediaItemId.Equals(id)).FirstOrDefault();
        }

        public override Guid InsertRecord(MenuItemMediaItem entity, Guid currentUser)
        {
            // OnPreInsert runs after the entity is added but before SaveChanges; the returned key
            // is read after the save.
            DataContext.MenuItemMediaItems.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);

            return entity.MenuItemMediaItemId;
        }
    }
}
