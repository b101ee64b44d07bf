/*
 * Repository for MenuItemCategoryItem entities with a lookup by MenuItemCategoryItemId alongside
 * the inherited generic operations.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuItemCategoryItemRepository : Repository<MenuItemCategoryItem>
    {
        /// <summary>
        /// Same unit of work the base holds, typed as IRenrotecUnitOfWork to reach
        /// MenuItemCategoryItems.
        /// </summary>
        private readonly IRenrotecUnitOfWork _uow;

        public MenuItemCategoryItemRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MenuItemCategoryItem GetById(Guid id)
        {
            // Null if no row matches.
            return _uow.MenuItemCategoryItems.SingleOrDefault(x=> x.MenuItemCategoryItemId == id);
        }
    }
}
