/*
 * Repository for MediaItem entities that adds a Guid lookup by MediaItemId.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MediaItemRepository : Repository<MediaItem>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MediaItemRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MediaItem GetById(Guid id)
        {
            // Null when no item matches, and throws if several share the id; Guid.Empty is sent to
            // the query, not short-circuited.
            return _uow.MediaItems.SingleOrDefault(x=> x.MediaItemId == id);
        }
    }
}
