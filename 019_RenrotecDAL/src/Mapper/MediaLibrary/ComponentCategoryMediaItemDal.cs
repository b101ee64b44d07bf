/*
 * Maps ComponentCategoryMediaItem rows through the GenericDal base. It can list every row, the
 * rows of one component category, or one row by its own key. An insert adds the row, runs the base
 * pre-insert hook, saves, runs the post-insert hook and returns the row's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Renrotec.DAL.ObjectRelationalMapper;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class ComponentCategoryMediaItemDal : GenericDal<ComponentCategoryMediaItem>
    {
        protected override Func<ComponentCategoryMediaItem, Guid> PrimaryKeyField
        {
            get
            {
                return mim => mim.ComponentCategoryMediaItemId;
            }
        }

        public override List<ComponentCategoryMediaItem> SelectRecordAll()
        {
            return
            DataContext.ComponentCategoryMediaItems.Select(cm => cm).ToList();
        }

        /// <summary>
        /// Filters on ComponentCategoryId rather than the row key, and returns an empty list when
        /// the category has no rows.
        /// </summary>
        public List<ComponentCategoryMediaItem> SelectRecordByComponentCategoryId(Guid id)
        {
            return DataContext.ComponentCategoryMediaItems.Where(cm => cm.ComponentCategoryId == id).ToList();
        }



        public override ComponentCategoryMediaItem SelectRecordById(Guid id)
        {
            // Returns null when no row has this key.
            return DataContext.ComponentCategoryMediaItems.Where(cm => cm.ComponentCategoryMediaItemId.Equals(id)).FirstOrDefault();
        }

        public override Guid InsertRecord(ComponentCategoryMediaItem entity, Guid currentUser)
        {
            // Adding the row first means it is tracked when the pre-insert hook runs and is saved
            // together with any values the hook sets.
            DataContext.ComponentCategoryMediaItems.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            return entity.ComponentCategoryMediaItemId;
        }




    }
}
