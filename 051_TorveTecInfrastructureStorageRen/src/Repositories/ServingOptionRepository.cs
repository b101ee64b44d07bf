/*
 * Gives the generic ServingOption repository a single-row lookup by ServingOptionId through the
 * ServingOptions set of the shared unit of work.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class ServingOptionRepository : Repository<ServingOption>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public ServingOptionRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }


        public ServingOption GetById(Guid id)
        {
            // Null when no option matches; more than one match makes SingleOrDefault throw
            // InvalidOperationException.
            return _uow.ServingOptions.SingleOrDefault(x => x.ServingOptionId == id);
        }

    }

}
