/*
 * Repository for MenuMenuCategory entities that extends the generic base with a lookup by
 * MenuMenuCategoryId.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuMenuCategoryRepository : Repository<MenuMenuCategory>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MenuMenuCategoryRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MenuMenuCategory GetById(Guid id)
        {
            // Null when no row has the id and an exception when more than one does; an empty Guid
            // still runs the query.
            return _uow.MenuMenuCategories.SingleOrDefault(x=> x.MenuMenuCategoryId == id);
        }
    }
}
