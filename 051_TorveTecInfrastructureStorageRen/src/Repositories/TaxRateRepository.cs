/*
 * Extends the generic TaxRate repository with a by-id lookup against the TaxRates set of the unit
 * of work passed to the base class.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class TaxRateRepository : Repository<TaxRate>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public TaxRateRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }


        public TaxRate GetById(Guid id)
        {
            // Yields null when no rate has this id; a duplicate id throws
            // InvalidOperationException.
            return _uow.TaxRates.SingleOrDefault(x => x.TaxRateId == id);
        }

    }

}
