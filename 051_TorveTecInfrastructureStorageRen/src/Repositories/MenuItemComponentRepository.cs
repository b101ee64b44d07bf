/*
 * Repository for MenuItemComponent entities with a lookup by MenuItemComponentId through the typed
 * unit of work.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuItemComponentRepository : Repository<MenuItemComponent>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MenuItemComponentRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MenuItemComponent GetById(Guid id)
        {
            // Reads MenuItemComponents, not the base GetSet(). Null when absent; SingleOrDefault
            // throws if the id is duplicated.
            return _uow.MenuItemComponents.SingleOrDefault(x=> x.MenuItemComponentId == id);
        }
    }
}
