/*
 * Reads and inserts DailyPaidOut rows through the DataContext inherited from DataAccessBase. It
 * can look rows up by id, by business date, by site and by a rolling window of recent days. Each
 * query runs when ToList or FirstOrDefault is called, and single-row lookups return null when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class DailyPaidOutDal : DataAccessBase<DailyPaidOut>
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public DailyPaidOutDal()
            : base()
        {
        }

        /// <summary>
        ///     Returns all DailyPaidOut records
        /// </summary>
        /// <returns></returns>
        public override List<DailyPaidOut> SelectRecordAll()
        {
            return DataContext.DailyPaidOuts.ToList();
        }

        /// <summary>
        ///     Returns a DailyPaidOut record based on a given id
        /// </summary>
        /// <param name="id"> Id of the DailyPaidOut record</param>
        /// <returns></returns>
        public override DailyPaidOut SelectRecordById(Guid id)
        {
            return DataContext.DailyPaidOuts.Where(ds => ds.DailyPaidOutId.Equals(id)).FirstOrDefault();
        }

        public List<DailyPaidOut> SelectRecordsByBusinessDate(DateTime businessDate)
        {
            // The time is stripped from the argument, so only rows whose stored BusinessDate is
            // exactly midnight of that day match.
            return DataContext.DailyPaidOuts.Where(ds => ds.BusinessDate.Equals(businessDate.Date)).ToList();
        }

        public DailyPaidOut SelectRecordBySiteBusinessDate(Guid siteId, DateTime businessDate)
        {
            // The full DateTime is compared, so any time part in businessDate must equal the
            // stored value exactly.
            return DataContext.DailyPaidOuts.Where(ds => ds.SiteId.Equals(siteId) && ds.BusinessDate.Equals(businessDate)).FirstOrDefault();
        }

        public IList<DailyPaidOut> SelectRecordsBySiteDaysBack(Guid siteId, int daysBack)
        {
            // Math.Abs makes 3 and -3 the same: run on the 10th, both give the 7th at midnight.
            // Rows from then on are returned, including any dated after today.
            var minDate = DateTime.Now.Date.AddDays(-1 * (Math.Abs(daysBack))).Date;
            return DataContext.DailyPaidOuts.Where(ds => ds.SiteId.Equals(siteId) && ds.BusinessDate >= minDate).ToList();
        }

        public IList<DailyPaidOut> SelectRecordsBySiteId(Guid siteId)
        {
            return DataContext.DailyPaidOuts.Where(ds => ds.SiteId.Equals(siteId)).ToList();
        }

        public override Guid InsertRecord(DailyPaidOut entity, Guid currentUser)
        {
            DataContext.DailyPaidOuts.Add(entity);

            // The entity is added to the set before the pre-insert hook and saved before the
            // post-insert hook. The id is read after both, so a value set during the save or the
            // hooks is returned.
            OnPreInsert(entity, currentUser);

            DataContext.SaveChanges();

            OnPostInsert(entity, currentUser);

            return entity.DailyPaidOutId;
        }
    }
}
