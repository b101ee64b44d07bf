/*
 * Adds a Guid lookup for UserJobRate to the generic repository, reading the UserJobRates set from
 * the same unit of work given to the base constructor.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class UserJobRateRepository : Repository<UserJobRate>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public UserJobRateRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }


        public UserJobRate GetById(Guid id)
        {
            // Returns the single matching rate or null; SingleOrDefault throws if the id occurs on
            // more than one row.
            return _uow.UserJobRates.SingleOrDefault(x => x.UserJobRateId == id);
        }

    }

}
