/*
 * Extends the generic repository for PricingOverrideJunction with a single-row lookup by
 * PricingOverrideJunctionId.
 */
using System;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class PricingOverrideJunctionRepository : Repository<PricingOverrideJunction>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public PricingOverrideJunctionRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            // Kept so GetById can reach the typed PricingOverrideJunctions set of this unit of
            // work.
            _uow = unitOfWork;

        }


        public PricingOverrideJunction GetById(Guid id)
        {
            // Returns null for an unknown id and throws InvalidOperationException if the id
            // matches more than one row.
            return _uow.PricingOverrideJunctions.SingleOrDefault(x => x.PricingOverrideJunctionId == id);
        }

    }

}
