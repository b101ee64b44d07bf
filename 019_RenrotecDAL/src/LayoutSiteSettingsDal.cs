using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    /// <summary>Represents the layout site settings data access class.</summary>
    /// <seealso cref="ILayoutSiteSettingsDal" />
    public class LayoutSiteSettingsDal :  ILayoutSiteSettingsDal
    {
        #region private member variables

        private readonly IConfigurationUnitOfWork _context;

        #endregion

        #region Constructor
        /// <summary>
        /// Resolves the configuration unit of work through Unity.
        /// </summary>
        public LayoutSiteSettingsDal() :this(UnityConfiguration.Resolve<IConfigurationUnitOfWork>())
        {
            
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutSiteSettingsDal" /> class.
        /// </summary>
        /// <param name="unitOfWork">The unit of work.</param>
        public LayoutSiteSettingsDal(IConfigurationUnitOfWork unitOfWork)
        {
            _context = unitOfWork;
        }
        /// <summary>
        /// Gets all.
        /// </summary>
        /// <returns></returns>
        public IQueryable<LayoutSiteSetting> GetAll()
        {
            // Deferred query; no rows are read until it is enumerated.
            return _context.GetAll<LayoutSiteSetting>().AsQueryable();
        }

        /// <summary>
        /// Gets the layout site settings by site identifier.
        /// </summary>
        /// <param name="siteId">The site identifier.</param>
        /// <returns></returns>
        public System.Collections.Generic.List<LayoutSiteSetting> GetLayoutSiteSettingsBySiteId(Guid siteId)
        {
            // Returns every row for the site, or an empty list.
            return GetAll().Where(t => t.SiteId == siteId).ToList();
        }

        /// <summary>
        /// Takes the first matching row, or null. No ordering is applied, so with duplicate rows
        /// per site the row chosen depends on the database.
        /// </summary>
        public LayoutSiteSetting GetLayoutSiteSettingBySiteId(Guid siteId)
        {
            return GetAll().FirstOrDefault(t => t.SiteId == siteId);
        }
        #endregion
    }
}
