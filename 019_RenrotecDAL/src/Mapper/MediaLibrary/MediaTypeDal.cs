/*
 * Reads media types, either all of them or one by key, and inserts a type by adding it to the set,
 * calling the inherited pre-insert hook, saving, calling the post-insert hook and returning its
 * MediaTypeId.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class MediaTypeDal : GenericDal<MediaType>
    {
        protected override Func<MediaType, Guid> PrimaryKeyField
        {
            get
            {
                return mt => mt.MediaTypeId;
            }
        }

        public override List<MediaType> SelectRecordAll()
        {
            return DataContext.MediaTypes.Select(mt => mt).ToList();
        }

        public override MediaType SelectRecordById(Guid id)
        {
            return DataContext.MediaTypes.Where(mt => mt.MediaTypeId.Equals(id)).FirstOrDefault();
        }

        public List<MediaType> SelectyRecordByMediaType(Guid id)
        {
            // Filters on the same key as SelectRecordById but returns a list, which is empty
            // rather than null when no type matches.
            return DataContext.MediaTypes.Where(mt => mt.MediaTypeId == id).ToList();
        }

        public override Guid InsertRecord(MediaType entity, Guid currentUser)
        {
            DataContext.MediaTypes.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);

            return entity.MediaTypeId;
        }
    }
}
