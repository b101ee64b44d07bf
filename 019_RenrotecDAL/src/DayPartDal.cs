/*
 * Reads DayPart rows from the data context, either all of them as a list or one by its DayPartId,
 * and reports DayPartId as the key selector to the GenericDal base.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL.Configuration;

    /// <summary>
    /// Provides Data Access to the DayParts entity
    /// </summary>
    public class DayPartDal : GenericDal<DayPart>
    {
        protected override Func<DayPart, Guid> PrimaryKeyField
        {
            get { return dp => dp.DayPartId; }
        }

        public override List<DayPart> SelectRecordAll()
        {
            return (from dp in DataContext.DayParts select dp).ToList();
        }

        public override DayPart SelectRecordById(Guid id)
        {
            // FirstOrDefault returns null when no DayPart has the id, and otherwise returns the
            // first row the query yields.
            return (from dp in DataContext.DayParts where dp.DayPartId == id select dp).FirstOrDefault();
        }

        public override Guid InsertRecord(DayPart entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
