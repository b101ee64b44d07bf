/*
 * Repository for Permission entities that adds a lookup by PermissionId through the typed unit of
 * work.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class PermissionRepository : Repository<Permission>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public PermissionRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public Permission GetById(Guid id)
        {
            // Null when absent, and throws if PermissionId repeats; unlike base Get(Guid),
            // Guid.Empty is queried.
            return _uow.Permissions.SingleOrDefault(x=> x.PermissionId == id);
        }
    }
}
