/*
 * Reads and inserts Site rows through DataContext, and reads a site's default tax rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class SiteDal : GenericDal<Site>, ISiteDal
    {
        /// <summary>
        /// Key selector for the generic base: a site's key is its SiteId.
        /// </summary>
        protected override Func<Site, Guid> PrimaryKeyField
        {
            get
            {
                return delegate(Site s)
                    {
                        return s.SiteId;
                    };
            }
        }

        public override List<Site> SelectRecordAll()
        {
            IQueryable<Site> qry = from siteData in DataContext.Sites
                                   select siteData;

            return qry.ToList();
        }

        public override Site SelectRecordById(System.Guid id)
        {
            IQueryable<Site> qry = from site in DataContext.Sites
                                   where site.SiteId.Equals(id)
                                   select site;

            return qry.FirstOrDefault();
        }

        /// <summary>
        /// The entity is added to the set before OnPreInsert runs, and OnPostInsert runs only after
        /// SaveChanges succeeds. The SiteId returned is read after the save.
        /// </summary>
        public override Guid InsertRecord(Site entity, System.Guid currentUser)
        {
           DataContext.Sites.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);

            return entity.SiteId;
        }

        public decimal GetDefaultTaxRate (Guid siteId)
        {
            var theSite = DataContext.Sites.FirstOrDefault(s => s.SiteId == siteId);
            // A missing site and a site with no DefaultTaxRate both give 0; for example, a site
            // whose DefaultTaxRate is null yields 0m.
            return theSite != null ? theSite.DefaultTaxRate ?? 0 : 0;
        }
    }
}
