/*
 * Repository for AreaDayPartMenu entities that adds a lookup by Guid through the typed unit of
 * work.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class AreaDayPartMenuRepository : Repository<AreaDayPartMenu>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public AreaDayPartMenuRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public AreaDayPartMenu GetById(Guid id)
        {
            // Null when no row matches, and SingleOrDefault throws if several do; unlike base
            // Get(Guid), Guid.Empty is still queried.
            return _uow.AreaDayPartMenus.SingleOrDefault(x=> x.AreaDayPartMenuId == id);
        }
    }
}
