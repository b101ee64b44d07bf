/*
 * Reads break settings for sites through an IConfigurationUnitOfWork: a site's BreakSiteSetting
 * and the job ids allowed to take or to manage breaks. The GetAll methods expose each set as an
 * IQueryable, and the per-site methods filter those sets by SiteId.
 */
using System;

using System.Linq;
using Renrotec.DAL.Interface;
using System.Collections.Generic;
namespace Renrotec.DAL
{
    public class BreakDal : IBreakDal
    {
        private readonly IConfigurationUnitOfWork _context;

        /// <summary>
        /// The parameterless constructor resolves the unit of work from UnityConfiguration; the
        /// other one accepts it directly.
        /// </summary>
        public BreakDal() :
            this(UnityConfiguration.Resolve<IConfigurationUnitOfWork>())
        {
        }

        public BreakDal(IConfigurationUnitOfWork unitOfWork)
        {
            _context = unitOfWork;
        }

        public BreakSiteSetting GetBreakSettingsBySiteId(Guid siteId)
        {
            // Returns the first setting for the site, or null when none exists.
            return GetAll().FirstOrDefault(s => s.SiteId == siteId);
        }

        /// <summary>
        /// Gets all employees who can take a breaks
        /// </summary>
        /// <param name="siteId">Site id</param>
        public List<Guid> GetBreakUsers(Guid siteId)
        {
            // Returns JobId values, not employee ids, from the site's JobToTakeBreakSiteSetting
            // rows; the list is empty when the site has none.
            return GetAllBreakUsers().Where(s => s.SiteId == siteId).Select(s => s.JobId).ToList();
        }

        /// <summary>
        /// Gets all employees who can manage breaks
        /// </summary>
        /// <param name="siteId">Site id</param>
        public List<Guid> GetBreakManagers(Guid siteId)
        {
            // Same shape as GetBreakUsers, but over JobManageBreakSiteSetting rows.
            return GetAllBreakManagers().Where(s => s.SiteId == siteId).Select(s => s.JobId).ToList();
        }


        public IQueryable<BreakSiteSetting> GetAll()
        {
            return _context.GetAll<BreakSiteSetting>().AsQueryable();
        }
        public IQueryable<JobToTakeBreakSiteSetting> GetAllBreakUsers()
        {
            return _context.GetAll<JobToTakeBreakSiteSetting>().AsQueryable();
        }

        public IQueryable<JobManageBreakSiteSetting> GetAllBreakManagers()
        {
            return _context.GetAll<JobManageBreakSiteSetting>().AsQueryable();
        }
    }
}
