/*
 * Repository for MenuItemCategoryTag entities that extends the generic base with a Guid lookup.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuItemCategoryTagRepository : Repository<MenuItemCategoryTag>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MenuItemCategoryTagRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            // The base constructor has already thrown on a null unit of work, so this field is
            // only ever set to a non-null value.
            _uow = unitOfWork;
        }

        public MenuItemCategoryTag GetById(Guid id)
        {
            return _uow.MenuItemCategoryTags.SingleOrDefault(x=> x.MenuItemCategoryTagId == id);
        }
    }
}
