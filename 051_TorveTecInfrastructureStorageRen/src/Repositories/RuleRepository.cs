/*
 * Adds a by-id lookup for Rule entities to the generic repository, using the Rules set of the unit
 * of work it was built with.
 */
using System;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using TorveTec.Infrastructure.Storage.Renrotec.Repositories;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class RuleRepository : Repository<Rule>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public RuleRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }


        public Rule GetById(Guid id)
        {
            // A missing id gives null; duplicate ids make SingleOrDefault throw.
            return _uow.Rules.SingleOrDefault(x => x.RuleId == id);
        }

    }

}
