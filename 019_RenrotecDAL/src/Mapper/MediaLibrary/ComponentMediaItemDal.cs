/*
 * Maps ComponentMediaItem rows through the GenericDal base. It lists every row, the rows of one
 * component, or one row by its key. An insert adds the row, runs the pre-insert hook, saves, runs
 * the post-insert hook and returns the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Renrotec.DAL.ObjectRelationalMapper;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class ComponentMediaItemDal : GenericDal<ComponentMediaItem>
    {
        protected override Func<ComponentMediaItem, Guid> PrimaryKeyField
        {
            get
            {
                return mim => mim.ComponentMediaItemId;
            }
        }

        public override List<ComponentMediaItem> SelectRecordAll()
        {
            return DataContext.ComponentMediaItems.Select(cm => cm).ToList();
        }

        /// <summary>
        /// Filters on ComponentId, not on the row key, and yields an empty list when the component
        /// has no rows.
        /// </summary>
        public List<ComponentMediaItem> SelectRecordByComponentId(Guid id)
        {
            return DataContext.ComponentMediaItems.Where(cm => cm.ComponentId == id).ToList();
        }




        public override ComponentMediaItem SelectRecordById(Guid id)
        {
            // Returns null when the key is absent.
            return DataContext.ComponentMediaItems.Where(cm => cm.ComponentMediaItemId.Equals(id)).FirstOrDefault();
        }

        public override Guid InsertRecord(ComponentMediaItem entity, Guid currentUser)
        {
            // Add comes before the pre-insert hook so that SaveChanges includes whatever the hook
            // sets.
            DataContext.ComponentMediaItems.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            return entity.ComponentMediaItemId;
        }



    }
}
