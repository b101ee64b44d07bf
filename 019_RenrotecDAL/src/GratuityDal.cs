using Renrotec.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class GratuityDal : GenericDal<Gratuity>
    {
        protected override Func<Gratuity, Guid> PrimaryKeyField
        {
            get { throw new NotImplementedException(); }
        }

        public override List<Gratuity> SelectRecordAll()
        {
            // Sorted by name for display order.
            return DataContext.Gratuities.Select(c => c).OrderBy(g => g.Name).ToList();
        }

        /// <summary>
        /// Returns the areas linked to a gratuity only when that gratuity exists and is set to
        /// apply automatically. In every other case, including an unknown id, the list is empty.
        /// </summary>
        public List<Guid> SelectAreasForAutoGratuity(Guid id)
        {
            List<Guid> returnValue = new List<Guid>();
            Gratuity gratuity = DataContext.Gratuities.FirstOrDefault(g => g.GratuityId == id);
            // ApplyAutomatically is compared with true, so a null value counts as false.
            if ((gratuity != null) && (gratuity.ApplyAutomatically == true))
            {
                returnValue.AddRange(DataContext.AreaGratuities.Where(g => g.GratuityId == id).Select(ag => ag.AreaId));
            }

            return returnValue;
        }

        public override Gratuity SelectRecordById(Guid id)
        {
            // Returns null when no gratuity has this id.
            return DataContext.Gratuities.FirstOrDefault(c => c.GratuityId == id);
        }


        public override Guid InsertRecord(Gratuity entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
