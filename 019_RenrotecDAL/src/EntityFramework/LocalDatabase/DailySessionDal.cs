/*
 * Reads, counts and inserts DailySession rows through the DataContext inherited from
 * DataAccessBase. Lookups go by id, business date, site, or a window of recent days counted back
 * from today. Queries run when ToList, Count or FirstOrDefault is called, and single-row lookups
 * give null when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class DailySessionDal : DataAccessBase<DailySession>
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public DailySessionDal()
            : base()
        {
        }

        /// <summary>
        ///     Returns all dailySessions records
        /// </summary>
        /// <returns></returns>
        public override List<DailySession> SelectRecordAll()
        {
            return DataContext.DailySessions.ToList();
        }

        /// <summary>
        ///     Returns a dailySessions record based on a given id
        /// </summary>
        /// <param name="id"> Id of the dailySessions record</param>
        /// <returns></returns>
        public override DailySession SelectRecordById(Guid id)
        {
            return DataContext.DailySessions.Where(ds => ds.DailySessionId.Equals(id)).FirstOrDefault();
        }

        public List<DailySession> SelectRecordsByBusinessDate(DateTime businessDate)
        {
            // Only the date part of the argument is used, so rows stored with a non-midnight
            // BusinessDate are not matched.
            return DataContext.DailySessions.Where(ds => ds.BusinessDate.Equals(businessDate.Date)).ToList();
        }

        public DailySession SelectRecordBySiteBusinessDate(Guid siteId, DateTime businessDate)
        {
            // No time is stripped here, unlike SelectRecordsByBusinessDate, so the caller's value
            // must equal the stored BusinessDate exactly.
            return DataContext.DailySessions.Where(ds => ds.SiteId.Equals(siteId) && ds.BusinessDate.Equals(businessDate)).FirstOrDefault();
        }

        public IList<DailySession> SelectRecordsBySiteDaysBack(Guid siteId, int daysBack)
        {
            // A negative daysBack acts like its absolute value. For example, on the 10th, daysBack
            // 2 keeps rows from the 8th at midnight onward, with no upper bound.
            var minDate = DateTime.Now.Date.AddDays(-1 * (Math.Abs(daysBack))).Date;
            return DataContext.DailySessions.Where(ds => ds.SiteId.Equals(siteId) && ds.BusinessDate >= minDate).ToList();
        }

        public IList<DailySession> SelectRecordsBySiteId(Guid siteId)
        {
            return DataContext.DailySessions.Where(ds => ds.SiteId.Equals(siteId)).ToList();
        }

        public int SelectRecordCount()
        {
            // When the set is null the count is reported as 0. Otherwise the count is run against
            // the database.
            if (DataContext.DailySessions != null)
            {
                return DataContext.DailySessions.Count();
            }
            return 0;
        }

        public override Guid InsertRecord(DailySession entity, Guid currentUser)
        {
            DataContext.DailySessions.Add(entity);

            // The entity is tracked before the pre-insert hook, and SaveChanges runs between the
            // two hooks. The key is read last, so it reflects anything set during the save.
            OnPreInsert(entity, currentUser);

            DataContext.SaveChanges();

            OnPostInsert(entity, currentUser);

            return entity.DailySessionId;
        }
    }
}
