/*
 * Reads ComponentSiteLocationRoute rows from the injected configuration unit of work, where Get
 * filters the same queryable that GetAll returns.
 */
using System;
using System.Linq;

namespace Renrotec.DAL
{
    public class ComponentSiteLocationRouteRepository : IComponentSiteLocationRouteRepository
    {
        private readonly IConfigurationUnitOfWork _unitOfWork;

        public ComponentSiteLocationRouteRepository(IConfigurationUnitOfWork unitOfWork)
        {
            if (unitOfWork == null)
            {
                throw new ArgumentNullException("unitOfWork");
            }
            _unitOfWork = unitOfWork;
        }

        public ComponentSiteLocationRoute Get(Guid id)
        {
            // Returns null when no row has the id. The filter is applied to GetAll's queryable,
            // not to a list already loaded into memory.
            return GetAll().FirstOrDefault(e => e.ComponentSiteLocationRouteId == id);
        }

        public IQueryable<ComponentSiteLocationRoute> GetAll()
        {
            return _unitOfWork.GetAll<ComponentSiteLocationRoute>();
        }
    }
}
