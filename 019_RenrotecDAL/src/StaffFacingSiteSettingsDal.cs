using System;
using System.Linq;
using Renrotec.Common;

namespace Renrotec.DAL
{
    /// <summary>Represents the staff facing site settings data access class.</summary>
    /// <seealso cref="IStaffFacingSiteSettingsDal" />
    public class StaffFacingSiteSettingsDal : IStaffFacingSiteSettingsDal
    {

        #region private member variables

        private readonly IConfigurationUnitOfWork _context;

        #endregion

        #region Constructor
        /// <summary>
        /// Resolves the configuration unit of work through Unity. The overload below takes an
        /// explicit unit of work for injection.
        /// </summary>
        public StaffFacingSiteSettingsDal() :this(UnityConfiguration.Resolve<IConfigurationUnitOfWork>())
        {
            
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffFacingSiteSettingsDal" /> class.
        /// </summary>
        /// <param name="unitOfWork">The unit of work.</param>
        public StaffFacingSiteSettingsDal(IConfigurationUnitOfWork unitOfWork)
        {
            _context = unitOfWork;
        }
        /// <summary>
        /// Gets all.
        /// </summary>
        /// <returns></returns>
        public IQueryable<StaffFacingSiteSetting> GetAll()
        {
            // The unit of work result is exposed as IQueryable, so the query is deferred until
            // enumerated.
            return _context.GetAll<StaffFacingSiteSetting>().AsQueryable();
        }

        /// <summary>
        /// Gets the staff facingsite settings by site identifier.
        /// </summary>
        /// <param name="siteId">The site identifier.</param>
        /// <returns></returns>
        public System.Collections.Generic.List<StaffFacingSiteSetting> GetStaffFacingSiteSettingsBySiteId(Guid siteId)
        {
            // Returns every row for the site, or an empty list.
            return GetAll().Where(t => t.SiteId == siteId).ToList();
        }

        /// <summary>
        /// Takes the first matching row, or null. When a site has several rows, which one is
        /// returned depends on the query order, because no ordering is applied.
        /// </summary>
        public StaffFacingSiteSetting GetStaffFacingSiteSettingBySiteId(Guid siteId)
        {
            return GetAll().FirstOrDefault(t => t.SiteId == siteId);
        }
        #endregion
    }
}
