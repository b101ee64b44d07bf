/*
 * Repository for Component entities that extends the generic base with a lookup by ComponentId.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class ComponentRepository : Repository<Component>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public ComponentRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public Component GetById(Guid id)
        {
            // Reads the typed Components property rather than the base GetSet(), and returns null
            // if nothing matches.
            return _uow.Components.SingleOrDefault(x=> x.ComponentId == id);
        }
    }
}
