/*
 * Reads media item tag rows: all of them, the distinct tag texts, the tags of one media item, or
 * one tag by key. An insert adds the tag, runs the inherited pre-insert hook, saves, runs the
 * post-insert hook and returns its MediaItemTagId.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class MediaItemTagDal : GenericDal<MediaItemTag>
    {
        protected override Func<MediaItemTag, Guid> PrimaryKeyField
        {
            get
            {
                return mim => mim.MediaItemTagId;
            }
        }

        public override List<MediaItemTag> SelectRecordAll()
        {
            return DataContext.MediaItemTags.Select(mt => mt).ToList();
        }

        public List<string> SelectUniqueTags()
        {
            // Grouping by Tag yields each distinct Tag value once, with no ordering applied.
            return DataContext.MediaItemTags.GroupBy(x => x.Tag).Select(o => o.Key).ToList();
        }

        public List<MediaItemTag> SelectRecordByMediaId(Guid id)
        {
            // Empty list when the media item has no tags.
            return DataContext.MediaItemTags.Where(mt => mt.MediaItemId == id).ToList();
        }

        public override MediaItemTag SelectRecordById(Guid id)
        {
            return DataContext.MediaItemTags.Where(mt => mt.MediaItemTagId.Equals(id)).FirstOrDefault();
        }

        public override Guid InsertRecord(MediaItemTag entity, Guid currentUser)
        {
            DataContext.MediaItemTags.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);

            return entity.MediaItemTagId;
        }
    }
}
