/*
 * Maps MediaDisplayType rows through the GenericDal base. It reads all rows or rows by key, and an
 * insert goes add, pre-insert hook, save, post-insert hook, then returns the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Renrotec.DAL.ObjectRelationalMapper;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class MediaDisplayTypeDal : GenericDal<MediaDisplayType>
    {
        protected override Func<MediaDisplayType, Guid> PrimaryKeyField
        {
            get
            {
                return mt => mt.MediaDisplayTypeId;
            }
        }

        public override List<MediaDisplayType> SelectRecordAll()
        {
            return DataContext.MediaDisplayTypes.Select(mt => mt).ToList();
        }

        public override MediaDisplayType SelectRecordById(Guid id)
        {
            // Returns null when no row has this id.
            return DataContext.MediaDisplayTypes.Where(mt => mt.MediaDisplayTypeId.Equals(id)).FirstOrDefault();
        }

        /// <summary>
        /// Matches on the same id column as SelectRecordById but returns the matches as a list,
        /// which is empty rather than null when nothing matches.
        /// </summary>
        public List<MediaDisplayType> SelectyRecordByMediaDisplayType(Guid id)
        {
            return DataContext.MediaDisplayTypes.Where(mt => mt.MediaDisplayTypeId == id).ToList();
        }


        public override Guid InsertRecord(MediaDisplayType entity, Guid currentUser)
        {
            DataContext.MediaDisplayTypes.Add(entity);
            // The hook runs after Add and before SaveChanges, so values it sets on the entity are
            // saved.
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            return entity.MediaDisplayTypeId;
        }


    }
}
