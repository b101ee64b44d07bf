/*
 * Adds a Guid lookup for PricingLevel on top of the generic repository, querying the PricingLevels
 * set of the same unit of work that is passed to the base constructor.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class PricingLevelRepository : Repository<PricingLevel>
    {

        private readonly IRenrotecUnitOfWork _uow;

        public PricingLevelRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }


        public PricingLevel GetById(Guid id)
        {
            // Null when no level has this id; SingleOrDefault throws if two rows match.
            return _uow.PricingLevels.SingleOrDefault(x => x.PricingLevelId == id);
        }

    }

}
