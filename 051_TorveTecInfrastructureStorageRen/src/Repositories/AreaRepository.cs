/*
 * Repository for Area entities with a lookup by AreaId on top of the inherited generic operations.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class AreaRepository : Repository<Area>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public AreaRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            // The base constructor runs first and rejects null with ArgumentNullException, so _uow
            // is never null.
            _uow = unitOfWork;
        }

        public Area GetById(Guid id)
        {
            return _uow.Areas.SingleOrDefault(x=> x.AreaId == id);
        }
    }
}
