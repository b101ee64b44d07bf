/*
 * Reads ExpediteReason rows for the GenericDal base: the whole set, or one row by ExpediteReasonId
 * through the key selector and the id lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.ObjectRelationalMapper;

namespace Renrotec.DAL.Mapper.OrderItem
{
    public class ExpediteReasonDal : GenericDal<ExpediteReason>
    {
        protected override Func<ExpediteReason, Guid>  PrimaryKeyField
        {
            get
            {
                // Key selector that the GenericDal base reads.
                return (x => x.ExpediteReasonId);
            }
        }
        public override List<ExpediteReason> SelectRecordAll()
        {
            return DataContext.ExpediteReasons.Select(x => x)
                .ToList();
        }
        public override ExpediteReason SelectRecordById(Guid id)
        {
            // Returns null when no reason has this id.
            return
                DataContext.ExpediteReasons.Where(
                    x =>
                        x.ExpediteReasonId == id)
                    .FirstOrDefault();
        }

        public override Guid InsertRecord(ExpediteReason entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
