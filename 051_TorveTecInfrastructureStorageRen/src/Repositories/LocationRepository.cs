/*
 * Repository for Location entities with a lookup by LocationId through the typed unit of work.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class LocationRepository : Repository<Location>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public LocationRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public Location GetById(Guid id)
        {
            // Unlike base Get(Guid), which returns null for Guid.Empty without a query, this
            // always runs the query.
            return _uow.Locations.SingleOrDefault(x=> x.LocationId == id);
        }
    }
}
