/*
 * Repository for MenuItemComponentServingOption entities that adds a lookup by
 * MenuItemComponentServingOptionId to the generic operations.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MenuItemComponentServingOptionRepository : Repository<MenuItemComponentServingOption>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MenuItemComponentServingOptionRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MenuItemComponentServingOption GetById(Guid id)
        {
            // Null when no option has the id and an exception when several do; unlike base
            // Get(Guid), Guid.Empty still runs the query.
            return _uow.MenuItemComponentServingOptions.SingleOrDefault(x=> x.MenuItemComponentServingOptionId == id);
        }
    }
}
