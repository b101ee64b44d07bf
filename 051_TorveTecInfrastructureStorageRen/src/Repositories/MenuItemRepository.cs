/*
 * Repository for MenuItem entities with a lookup by MenuItemId on top of the generic base.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuItemRepository : Repository<MenuItem>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MenuItemRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MenuItem GetById(Guid id)
        {
            // Null when absent, and throws if MenuItemId repeats; Guid.Empty is queried, not
            // rejected.
            return _uow.MenuItems.SingleOrDefault(x=> x.MenuItemId == id);
        }
    }
}
