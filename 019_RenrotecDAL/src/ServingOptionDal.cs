/*
 * Reads serving options from DataContext, either by id or by the component they are linked to.
 * Listing all rows, inserting and the key selector all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class ServingOptionDal : GenericDal<ServingOption>, IServingOptionDal
    {
        protected override Func<ServingOption, Guid> PrimaryKeyField
        {
            get { throw new NotSupportedException(); }
        }

        public override List<ServingOption> SelectRecordAll()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Joins serving options to their component links and keeps the links for componentId whose
        /// IsDefault equals isDefault, so passing false returns only non-default options. An option
        /// linked by several such rows appears once per row.
        /// </summary>
        public List<ServingOption> SelectRecordByComponent(Guid componentId, bool isDefault)
        {
            var resultsSet = from s in DataContext.ServingOptions
                             join mic in DataContext.MenuItemComponentServingOptions
                             on s.ServingOptionId equals mic.ServingOptionId
                             where mic.ComponentId == componentId && mic.IsDefault == isDefault
                             select s;

            return resultsSet.ToList();
        }

        public override ServingOption SelectRecordById(Guid id)
        {
            var qry = from so in DataContext.ServingOptions
                      where so.ServingOptionId.Equals(id)
                      select so;

            return qry.FirstOrDefault();
        }

        public override System.Guid InsertRecord(ServingOption entity, System.Guid currentUser)
        {
            throw new NotSupportedException();
        }
    }
}
