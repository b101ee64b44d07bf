/*
 * Extends the generic User repository with a lookup by UserId against the Users set of the
 * injected unit of work.
 */
using System;
using System.Data.Entity;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class UserRepository : Repository<User>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public UserRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public User GetById(Guid id)
        {
            // An unknown id returns null, so callers must check the result; two users sharing an
            // id make the call throw.
            return _uow.Users.SingleOrDefault(x => x.UserId == id);
        }

    }

}
