/*
 * Repository for ComponentCategoryTag entities, with a Guid lookup beside the generic add, remove,
 * modify and query methods.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class ComponentCategoryTagRepository : Repository<ComponentCategoryTag>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public ComponentCategoryTagRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public ComponentCategoryTag GetById(Guid id)
        {
            // Returns null for an unknown id; a duplicate id makes SingleOrDefault throw
            // InvalidOperationException.
            return _uow.ComponentCategoryTags.SingleOrDefault(x=> x.ComponentCategoryTagId == id);
        }
    }
}
