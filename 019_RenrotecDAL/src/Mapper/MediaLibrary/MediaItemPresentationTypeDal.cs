/*
 * Reads MediaItemPresentationType rows for the GenericDal base, returning either the whole set or
 * one row looked up by MediaItemPresentationTypeId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Renrotec.DAL.ObjectRelationalMapper;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL.Mapper.MediaLibrary
{
    public class MediaItemPresentationTypeDal : GenericDal<MediaItemPresentationType>
    {
        protected override Func<MediaItemPresentationType, Guid> PrimaryKeyField
        {
            get
            {
                // Key selector the GenericDal base reads.
                return mim => mim.MediaItemPresentationTypeId;
            }
        }

        public override List<MediaItemPresentationType> SelectRecordAll()
        {
            return DataContext.MediaItemPresentationTypes.Select(m => m).ToList();
        }

        public override MediaItemPresentationType SelectRecordById(Guid id)
        {
            // Returns null when no row carries this id.
            return DataContext.MediaItemPresentationTypes.Where(mim => mim.MediaItemPresentationTypeId.Equals(id)).FirstOrDefault();
        }

        public override Guid InsertRecord(MediaItemPresentationType entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
