/*
 * Repository for PrepCategory entities that adds GetById to the generic base operations.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class PrepCategoryRepository : Repository<PrepCategory>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public PrepCategoryRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public PrepCategory GetById(Guid id)
        {
            // Returns null for an unknown id and throws if several rows share it; reads the
            // PrepCategories set, not the base GetSet().
            return _uow.PrepCategories.SingleOrDefault(x=> x.PrepCategoryId == id);
        }
    }
}
