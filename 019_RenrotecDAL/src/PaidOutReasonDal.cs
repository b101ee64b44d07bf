/*
 * Reads paid-out reasons on behalf of GenericDal. Unlike the order-type and payment-reason
 * readers, it returns the full list sorted by Name.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    public class PaidOutReasonDal : GenericDal<PaidOutReason>
    {

        protected override Func<PaidOutReason, System.Guid> PrimaryKeyField
        {
            get { return t => t.PaidOutReasonId; }
        }

        public override List<PaidOutReason> SelectRecordAll()
        {
            return DataContext.PaidOutReasons.OrderBy(por => por.Name).ToList();
        }

        public override PaidOutReason SelectRecordById(Guid id)
        {
            // Returns null when no reason has this id.
            return DataContext.PaidOutReasons.Where(por => por.PaidOutReasonId == id).FirstOrDefault();
        }
    }
}
