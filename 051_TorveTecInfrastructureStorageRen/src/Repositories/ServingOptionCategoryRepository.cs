/*
 * Adds a Guid lookup for ServingOptionCategory to the generic repository, reading from the
 * ServingOptionCategories set of the injected unit of work.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class ServingOptionCategoryRepository : Repository<ServingOptionCategory>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public ServingOptionCategoryRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }


        public ServingOptionCategory GetById(Guid id)
        {
            // Returns the one category with this id, null if there is none, and throws
            // InvalidOperationException if more than one row carries it.
            return _uow.ServingOptionCategories.SingleOrDefault(x => x.ServingOptionCategoryId == id);
        }

    }

}
