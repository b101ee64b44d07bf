/*
 * Reads AreaLocationRouteOverride rows through the injected configuration unit of work. GetAll
 * exposes the unit's queryable, and GetAreaOverrides adds an area filter to it, so no query runs
 * until the caller enumerates the result.
 */
using System;
using System.Linq;

namespace Renrotec.DAL
{
    public class AreaLocationRouteOverrideRepository : IAreaLocationRouteOverrideRepository
    {
        private readonly IConfigurationUnitOfWork _unitOfWork;

        public AreaLocationRouteOverrideRepository(IConfigurationUnitOfWork unitOfWork)
        {
            // A null unit of work is rejected here, so GetAll never has to dereference a missing
            // one later.
            if (unitOfWork == null)
            {
                throw new ArgumentNullException("unitOfWork");
            }
            _unitOfWork = unitOfWork;
        }

        public IQueryable<AreaLocationRouteOverride> GetAreaOverrides(Guid fromAreaId)
        {
            return GetAll().Where(e => e.AreaId == fromAreaId);
        }

        public AreaLocationRouteOverride Get(Guid id)
        {
            throw new NotImplementedException();
        }

        public IQueryable<AreaLocationRouteOverride> GetAll()
        {
            return _unitOfWork.GetAll<AreaLocationRouteOverride>();
        }
    }
}
