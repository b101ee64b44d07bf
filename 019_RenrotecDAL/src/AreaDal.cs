/*
 * Reads areas from the GenericDal data context, either all of them or one by its AreaId key.
 */
using System;
using System.Linq;
using Renrotec.DAL.Interface;

namespace Renrotec.DAL
{
    public class AreaDal : GenericDal<Area>
    {
        protected override Func<Area, Guid> PrimaryKeyField
        {
            get { return area => area.AreaId; }
        }

        public override System.Collections.Generic.List<Area> SelectRecordAll()
        {
            return DataContext.Areas.Select(area => area).ToList();
        }

        public override Area SelectRecordById(Guid id)
        {
            // Switches lazy loading off on DataContext itself, not just for this query, so
            // navigation properties of the returned Area aren't fetched when accessed.
            DataContext.Configuration.LazyLoadingEnabled = false;
            return DataContext.Areas.Where(area => area.AreaId.Equals(id)).FirstOrDefault();
                       
        }
    }
}
