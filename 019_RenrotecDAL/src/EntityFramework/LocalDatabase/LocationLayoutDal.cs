/*
 * Data access for location layout rows. It looks up rows by location id or layout id, or finds the
 * most recently modified row. Its insert and update stamp local times and run SaveChanges between
 * the base class's pre and post hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class LocationLayoutDal : DataAccessBase<LocationLayout>
    {
        #region Select

        public override List<LocationLayout> SelectRecordAll()
        {
            return DataContext.LocationLayouts.ToList();
        }

        /// <summary>
        /// Matches on LocationId, not on a layout id, and returns null when there is no row.
        /// </summary>
        public override LocationLayout SelectRecordById(Guid id)
        {
            return DataContext.LocationLayouts.Where( l => l.LocationId.Equals(id)).FirstOrDefault();
        }

        public List<LocationLayout> SelectRecordByLayoutId(Guid id)
        {
            return DataContext.LocationLayouts.Where(l => l.LayoutId.Equals(id)).ToList();
        }

		public LocationLayout SelectMostRecentRecord()
		{
			// Sorting by ModifiedOn descending and taking one row means SingleOrDefault never sees
			// more than one row. An empty table gives null.
			return DataContext.LocationLayouts.OrderByDescending(ll => ll.ModifiedOn).Take(1).SingleOrDefault();
		}

        #endregion

        #region Insert

        public override Guid InsertRecord(LocationLayout entity, Guid currentUser)
        {
            // CreatedOn and ModifiedOn get the same local time, so a new row ranks by its creation
            // time in SelectMostRecentRecord.
            entity.CreatedOn = DateTime.Now;
            entity.ModifiedOn = entity.CreatedOn;

            DataContext.LocationLayouts.Add(entity);

            OnPreInsert(entity, currentUser);

            DataContext.SaveChanges();

            OnPostInsert(entity, currentUser);

            return entity.LocationId;
        }

        #endregion

        #region Update

        /// <summary>
        /// Only stamps the time and saves. The entity must already be tracked by DataContext, since
        /// nothing here attaches it.
        /// </summary>
        public override void UpdateRecord(LocationLayout entity, Guid currentUser)
        {
            entity.ModifiedOn = DateTime.Now;

            OnPreUpdate(entity, currentUser);

            DataContext.SaveChanges();

            OnPostUpdate(entity, currentUser);
        }

        #endregion
    }
}
