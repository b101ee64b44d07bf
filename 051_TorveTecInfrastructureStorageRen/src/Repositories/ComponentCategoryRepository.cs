/*
 * Repository for ComponentCategory entities that finds one by ComponentCategoryId through the unit
 * of work's typed set.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class ComponentCategoryRepository : Repository<ComponentCategory>
    {
        /// <summary>
        /// Holds the same instance passed to the base, typed as IRenrotecUnitOfWork so the named
        /// sets are reachable.
        /// </summary>
        private readonly IRenrotecUnitOfWork _uow;

        public ComponentCategoryRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public ComponentCategory GetById(Guid id)
        {
            return _uow.ComponentCategories.SingleOrDefault(x=> x.ComponentCategoryId == id);
        }
    }
}
