/*
 * Extends the generic ServingOptionCategoryTag repository with a lookup by
 * ServingOptionCategoryTagId, read from the unit of work also handed to the base class.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class ServingOptionCategoryTagRepository : Repository<ServingOptionCategoryTag>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public ServingOptionCategoryTagRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }


        public ServingOptionCategoryTag GetById(Guid id)
        {
            // Callers must handle a null result for an unknown id; SingleOrDefault throws rather
            // than picking one when two tags share the id.
            return _uow.ServingOptionCategoryTags.SingleOrDefault(x => x.ServingOptionCategoryTagId == id);
        }

    }

}
