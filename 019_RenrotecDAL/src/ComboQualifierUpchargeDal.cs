/*
 * Reads combo qualifier upcharges from the GenericDal data context, with ComboQualifierUpchargeId
 * named as the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Interface;
using Renrotec.DAL.Models.Upcharges;

namespace Renrotec.DAL
{
    public class ComboQualifierUpchargeDal : GenericDal<ComboQualifierUpcharge>
    {
        protected override Func<ComboQualifierUpcharge, Guid> PrimaryKeyField
        {
            get { return c => c.ComboQualifierUpchargeId; }
        }

        public override List<ComboQualifierUpcharge> SelectRecordAll()
        {
            return DataContext.ComboQualifierUpcharges.Select(c => c).ToList();
        }

        public override ComboQualifierUpcharge SelectRecordById(Guid id)
        {
            // The given id is matched against QualifierId; FirstOrDefault returns the first match,
            // or null when nothing matches.
            return DataContext.ComboQualifierUpcharges.FirstOrDefault(c => c.QualifierId == id);
        }
    }
}
