/*
 * Adds a lookup by TaxCategoryId to the generic TaxCategory repository, querying the TaxCategories
 * set of the injected unit of work.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class TaxCategoryRepository : Repository<TaxCategory>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public TaxCategoryRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public TaxCategory GetById(Guid id)
        {
            // An unknown id gives null, and more than one row with the same id makes
            // SingleOrDefault throw.
            return _uow.TaxCategories.SingleOrDefault(x => x.TaxCategoryId == id);
        }

    }

}
