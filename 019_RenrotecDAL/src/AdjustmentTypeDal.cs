/*
 * Reads adjustment types through the GenericDal data context: the whole table, one type by its
 * key, or the type that a given adjustment reason points to.
 */
using System;
using System.Linq;
using Renrotec.DAL.Interface;

namespace Renrotec.DAL
{
    public class AdjustmentTypeDal : GenericDal<AdjustmentType>, IAdjustmentTypeDal
    {
        protected override Func<AdjustmentType, Guid> PrimaryKeyField
        {
            get { return adjustment => adjustment.AdjustmentTypeID; }
        }

        public override System.Collections.Generic.List<AdjustmentType> SelectRecordAll()
        {
            return DataContext.AdjustmentTypes.Select(a => a).ToList();
        }

        public override AdjustmentType SelectRecordById(Guid id)
        {
            return DataContext.AdjustmentTypes.Where(a => a.AdjustmentTypeID == id).FirstOrDefault();
        }

        public AdjustmentType GetAdjustmentTypeByReasonId(Guid adjustmentReasonId)
        {
            // Joins reasons to types on AdjustmentTypeID and keeps only the reason with this id,
            // so the result is that reason's type, or null when the reason doesn't exist.
            return (from r in DataContext.AdjustmentReasons
                    join t in DataContext.AdjustmentTypes on r.AdjustmentTypeID equals t.AdjustmentTypeID
                    where r.AdjustmentReasonID == adjustmentReasonId
                    select t).FirstOrDefault();
        }
    }
}
