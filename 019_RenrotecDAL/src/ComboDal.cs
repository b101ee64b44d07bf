using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class ComboDal : GenericDal<Combo>
    {
        protected override Func<Combo, Guid> PrimaryKeyField
        {
            get { throw new NotImplementedException(); }
        }

        public override List<Combo> SelectRecordAll()
        {
            return DataContext.Combos.Select(c => c).ToList();
        }

        public override Combo SelectRecordById(Guid id)
        {
            // Returns null when no combo has this id.
            return DataContext.Combos.FirstOrDefault(c => c.ComboId == id);
        }

        public override Guid InsertRecord(Combo entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
