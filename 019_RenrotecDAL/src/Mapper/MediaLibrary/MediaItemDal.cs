/*
 * Reads media items from the data context: all of them, one by key, or those linked to a
 * component, menu or menu item through a link table, ordered by the link row's DisplayOrder. Tag
 * lookup joins items with their tag rows and filters in memory. Inserts add the item, run the
 * inherited pre-insert hook, save and run the post-insert hook before returning the item's key. It
 * also lists the media types.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class MediaItemDal : GenericDal<MediaItem>
    {
        protected override Func<MediaItem, Guid> PrimaryKeyField
        {
            get
            {
                return mim => mim.MediaItemId;
            }
        }

        public override List<MediaItem> SelectRecordAll()
        {
            return DataContext.MediaItems.Select(m => m).ToList();
        }

        public List<MediaItem> SelectRecordByComponentId(Guid id)
        {
            // Inner join through ComponentMediaItems, so an item appears once per link row for
            // this component, in that row's DisplayOrder; an id with no links gives an empty list.
            return (from m in DataContext.MediaItems
                    join cm in DataContext.ComponentMediaItems on m.MediaItemId equals cm.MediaItemId
                    where cm.ComponentId == id
                    orderby cm.DisplayOrder 
                    select m).ToList();
        }

        /// <summary>
        /// Same join as the one-argument overload, further limited to items whose MediaTypeId
        /// equals type.
        /// </summary>
        public List<MediaItem> SelectRecordByComponentId(Guid id, Guid type)
        {
            return (from m in DataContext.MediaItems
                    join cm in DataContext.ComponentMediaItems on m.MediaItemId equals cm.MediaItemId
                    where cm.ComponentId == id && m.MediaTypeId == type
                    orderby cm.DisplayOrder
                    select m).ToList();
        }

        public List<MediaItem> SelectRecordByMenuId(Guid id)
        {
            return (from m in DataContext.MediaItems
                    join mm in DataContext.MenuMediaItems on m.MediaItemId equals mm.MediaItemId
                    where mm.MenuId == id
                    orderby mm.DisplayOrder
                    select m).ToList();
        }

        public List<MediaItem> SelectRecordByMenuItemId(Guid id)
        {
            return (from m in DataContext.MediaItems
                    join mim in DataContext.MenuItemMediaItems on m.MediaItemId equals mim.MediaItemId
                    where mim.MenuItemId == id
                    orderby mim.DisplayOrder
                    select m).ToList();
        }

        public List<MediaItem> SelectRecordByMenuItemId(Guid id, Guid type)
        {
            return (from m in DataContext.MediaItems
                    join mim in DataContext.MenuItemMediaItems on m.MediaItemId equals mim.MediaItemId
                    where mim.MenuItemId == id && m.MediaTypeId == type
                    orderby mim.DisplayOrder
                    select m).ToList();
        }

        public List<MediaItem> SelectRecordByTag(string tagText)
        {
            // ToList runs the join in the database and loads every item-tag pair; the
            // case-insensitive compare then runs in memory, so tagText "Logo" matches tags "logo"
            // and "LOGO", and an item carrying both comes back twice.
            List<MediaItem> result = DataContext.MediaItems
                .Join(DataContext.MediaItemTags, m => m.MediaItemId, mit => mit.MediaItemId, (m, mit) => new
                {
                    Record = m,
                    MediaItemTag = mit.Tag
                })
                .ToList()
                .Where(x => x.MediaItemTag.ToLower() == tagText.ToLower())
                .Select(o => o.Record)
                .ToList();

            return result;
        }

        public override MediaItem SelectRecordById(Guid id)
        {
            return DataContext.MediaItems.Where(mim => mim.MediaItemId.Equals(id)).FirstOrDefault();
        }

        public override Guid InsertRecord(MediaItem entity, Guid currentUser)
        {
            // The entity is added to the set before the pre-insert hook runs, and its key is read
            // only after SaveChanges returns.
            DataContext.MediaItems.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);

            return entity.MediaItemId;
        }

        public List<MediaType> SelectMediaTypes()
        {
            var types = (from mt in DataContext.MediaTypes
                         select mt).ToList();

            return types;
        }
    }
}
