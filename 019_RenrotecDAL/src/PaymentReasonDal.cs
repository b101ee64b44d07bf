/*
 * Reads payment reasons on behalf of GenericDal, returning every row or the one that matches a
 * Guid key.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    public class PaymentReasonDal : GenericDal<PaymentReason>
    {

        protected override Func<PaymentReason, System.Guid> PrimaryKeyField
        {
            get { return pc => pc.PaymentReasonId; }
        }

        public override List<PaymentReason> SelectRecordAll()
        {
            // The identity Select adds no filter and no order, so rows come back in whatever order
            // the store yields.
            return DataContext.PaymentReasons.Select(pc => pc).ToList();
        }

        public override PaymentReason SelectRecordById(Guid id)
        {
            return DataContext.PaymentReasons.Where(pc => pc.PaymentReasonId == id).FirstOrDefault();
        }

    }
}
