/*
 * Data access for time card sessions. It reads all rows, rows not marked deleted, rows by site,
 * and one row by id or by site and period end date. It also counts non-deleted rows, and its
 * insert calls the base hooks around SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class TimeCardSessionDal : DataAccessBase<TimeCardSession>
    {
        public TimeCardSessionDal()
        {
        }

        public override List<TimeCardSession> SelectRecordAll()
        {
            return DataContext.TimeCardSessions.ToList();
        }
        
        public List<TimeCardSession> SelectRecordActive()
        {
            return DataContext.TimeCardSessions.Where(o => o.Deleted == false).ToList();
        }

        public override TimeCardSession SelectRecordById(Guid id)
        {
            return DataContext.TimeCardSessions.Where(ds => ds.TimeCardSessionId.Equals(id)).FirstOrDefault();
        }

        public TimeCardSession SelectRecordBySitePeriodEndDate(Guid siteId, DateTime periodEndDate)
        {
            // Matches the period end date exactly, including the time part, and returns the first
            // match or null.
            return DataContext.TimeCardSessions.Where(ds => ds.SiteId.Equals(siteId) && ds.EndOfPeriodDate.Equals(periodEndDate)).FirstOrDefault();
        }

        public IList<TimeCardSession> SelectRecordsBySiteId(Guid siteId)
        {
            return DataContext.TimeCardSessions.Where(ds => ds.SiteId.Equals(siteId)).ToList();
        }

        public int ActiveRecordsCount
        {
            // The count runs in the database on every read of the property. The Select does not
            // change the count.
            get { return DataContext.TimeCardSessions.Where(ts => ts.Deleted.Equals(false)).Select(ts => ts.Deleted).Count(); }
        }

        public override Guid InsertRecord(TimeCardSession entity, Guid currentUser)
        {
            DataContext.TimeCardSessions.Add(entity);

            // OnPreInsert runs after Add and before SaveChanges, so any change the hook makes to
            // the entity is saved with it. OnPostInsert runs after the row is saved.
            OnPreInsert(entity, currentUser);

            DataContext.SaveChanges();

            OnPostInsert(entity, currentUser);

            return entity.TimeCardSessionId;
        }
    }
}
