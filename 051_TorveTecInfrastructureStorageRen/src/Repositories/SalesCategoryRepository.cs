/*
 * Extends the generic SalesCategory repository with a lookup by SalesCategoryId against the
 * SalesCategories set of the shared unit of work.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class SalesCategoryRepository : Repository<SalesCategory>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public SalesCategoryRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;

        }


        public SalesCategory GetById(Guid id)
        {
            // Because Guid is a value type the id is never null; Guid.Empty simply finds no row
            // unless one is stored with that key.
            return _uow.SalesCategories.SingleOrDefault(x => x.SalesCategoryId == id);
        }

    }

}
