/*
 * Repository for MenuItemType entities that adds GetById through the typed unit of work.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuItemTypeRepository : Repository<MenuItemType>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MenuItemTypeRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MenuItemType GetById(Guid id)
        {
            // Reads the MenuItemTypes set and returns null for an unknown id; SingleOrDefault
            // throws if two rows share it.
            return _uow.MenuItemTypes.SingleOrDefault(x=> x.MenuItemTypeId == id);
        }
    }
}
