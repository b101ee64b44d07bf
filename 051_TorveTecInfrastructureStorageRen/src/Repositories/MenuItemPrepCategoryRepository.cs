/*
 * Repository for MenuItemPrepCategory entities that adds a lookup by MenuItemPrepCategoryId.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuItemPrepCategoryRepository : Repository<MenuItemPrepCategory>
    {
        /// <summary>
        /// Holds the instance also given to the base, typed as IRenrotecUnitOfWork for its
        /// MenuItemPrepCategories set.
        /// </summary>
        private readonly IRenrotecUnitOfWork _uow;

        public MenuItemPrepCategoryRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MenuItemPrepCategory GetById(Guid id)
        {
            // Null if no row matches.
            return _uow.MenuItemPrepCategories.SingleOrDefault(x=> x.MenuItemPrepCategoryId == id);
        }
    }
}
