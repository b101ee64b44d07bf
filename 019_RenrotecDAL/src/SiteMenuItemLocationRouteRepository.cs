/*
 * Reads SiteMenuItemLocationRoute rows from the injected configuration unit of work, where Get
 * filters the same queryable that GetAll returns.
 */
using System;
using System.Linq;

namespace Renrotec.DAL
{
    public class SiteMenuItemLocationRouteRepository : ISiteMenuItemLocationRouteRepository
    {
        private readonly IConfigurationUnitOfWork _unitOfWork;

        public SiteMenuItemLocationRouteRepository(IConfigurationUnitOfWork unitOfWork)
        {
            if (unitOfWork == null)
            {
                throw new ArgumentNullException("unitOfWork");
            }
            _unitOfWork = unitOfWork;
        }

        public SiteMenuItemLocationRoute Get(Guid id)
        {
            // Returns null when no row has the id. The filter is applied to GetAll's queryable,
            // not to a list already loaded into memory.
            return GetAll().FirstOrDefault(e => e.SiteMenuItemLocationRouteId == id);
        }

        public IQueryable<SiteMenuItemLocationRoute> GetAll()
        {
            return _unitOfWork.GetAll<SiteMenuItemLocationRoute>();
        }
    }
}
