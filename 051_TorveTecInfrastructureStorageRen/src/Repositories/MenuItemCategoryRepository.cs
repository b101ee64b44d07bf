/*
 * Repository for MenuItemCategory entities that adds a lookup by MenuItemCategoryId.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuItemCategoryRepository : Repository<MenuItemCategory>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MenuItemCategoryRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MenuItemCategory GetById(Guid id)
        {
            // Returns null for an unknown id and throws if the id occurs more than once;
            // Guid.Empty is queried like any id.
            return _uow.MenuItemCategories.SingleOrDefault(x=> x.MenuItemCategoryId == id);
        }
    }
}
