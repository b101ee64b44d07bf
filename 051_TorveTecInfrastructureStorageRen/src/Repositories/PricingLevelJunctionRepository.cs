/*
 * Repository for PricingLevelJunction entities with a lookup by PricingLevelJunctionId alongside
 * the inherited generic methods.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class PricingLevelJunctionRepository : Repository<PricingLevelJunction>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public PricingLevelJunctionRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            // The base constructor runs first and throws on null, so this always holds a non-null
            // IRenrotecUnitOfWork.
            _uow = unitOfWork;
        }

        public PricingLevelJunction GetById(Guid id)
        {
            // Null if none match.
            return _uow.PricingLevelJunctions.SingleOrDefault(x=> x.PricingLevelJunctionId == id);
        }
    }
}
