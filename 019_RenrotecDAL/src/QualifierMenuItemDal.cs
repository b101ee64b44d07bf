/*
 * Reads QualifierMenuItem rows from DataContext, either all at once or by Id. It has no key
 * selector and cannot insert; both throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class QualifierMenuItemDal : GenericDal<QualifierMenuItem>
    {
        /// <summary>
        /// Reading this property throws, so no key selector is available; SelectRecordById matches
        /// on Id directly instead.
        /// </summary>
        protected override Func<QualifierMenuItem, Guid> PrimaryKeyField
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Materialises the whole table into a list, which is empty when there are no rows.
        /// </summary>
        public override List<QualifierMenuItem> SelectRecordAll()
        {
            IQueryable<QualifierMenuItem> qry = from c in DataContext.QualifierMenuItems
                                                select c;

            return qry.ToList();
        }

        /// <summary>
        /// The id is matched against the row's own key, Id; null when no row has it.
        /// </summary>
        public override QualifierMenuItem SelectRecordById(System.Guid id)
        {
            return DataContext.QualifierMenuItems.FirstOrDefault(c => c.Id == id);
        }

        public override Guid InsertRecord(QualifierMenuItem entity, System.Guid currentUser)
        {
            throw new NotSupportedException();
        }
    }
}
