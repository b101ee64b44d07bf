/*
 * Gives the generic PricingOverride repository a lookup by Guid, read from the PricingOverrides
 * set of the injected unit of work.
 */
using System;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class PricingOverrideRepository : Repository<PricingOverride>
    {

        private readonly IRenrotecUnitOfWork _uow;

        public PricingOverrideRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }


        public PricingOverride GetById(Guid id)
        {
            // SingleOrDefault yields null when nothing matches and throws when more than one row
            // shares the id.
            return _uow.PricingOverrides.SingleOrDefault(x => x.PricingOverrideId == id);
        }

    }

}
