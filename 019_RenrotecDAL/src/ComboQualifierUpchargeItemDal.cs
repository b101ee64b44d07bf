/*
 * Reads combo qualifier upcharge items from the GenericDal data context, with
 * ComboQualifierUpchargeItemId named as the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Interface;
using Renrotec.DAL.Models.Upcharges;

namespace Renrotec.DAL
{
    public class ComboQualifierUpchargeItemDal : GenericDal<ComboQualifierUpchargeItem>
    {
        protected override Func<ComboQualifierUpchargeItem, Guid> PrimaryKeyField
        {
            get { return c => c.ComboQualifierUpchargeItemId; }
        }

        public override List<ComboQualifierUpchargeItem> SelectRecordAll()
        {
            return DataContext.ComboQualifierUpchargeItems.Select(c => c).ToList();
        }

        public override ComboQualifierUpchargeItem SelectRecordById(Guid id)
        {
            // The given id is matched against ComboQualifierUpchargeId, so when several items
            // share that value FirstOrDefault returns one of them, and null when none match.
            return DataContext.ComboQualifierUpchargeItems.FirstOrDefault(c => c.ComboQualifierUpchargeId == id);
        }
    }
}
