/*
 * Repository for Menu entities with a lookup by MenuId alongside the inherited generic operations.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuRepository : Repository<Menu>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MenuRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public Menu GetById(Guid id)
        {
            // Searches the Menus set and returns null for an unknown id; throws if MenuId is not
            // unique.
            return _uow.Menus.SingleOrDefault(x=> x.MenuId == id);
        }
    }
}
