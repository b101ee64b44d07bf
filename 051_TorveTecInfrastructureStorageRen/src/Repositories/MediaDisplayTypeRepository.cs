/*
 * Repository for MediaDisplayType entities that finds one by id or by name, ignoring letter case
 * for the name.
 */
using System;
using System.Linq;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class MediaDisplayTypeRepository : Repository<MediaDisplayType>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public MediaDisplayTypeRepository(IRenrotecUnitOfWork unitOfWork)
            :base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public MediaDisplayType GetById(Guid id)
        {
            return _uow.MediaDisplayTypes.SingleOrDefault(x => x.MediaDisplayTypeId == id);
        }

        public MediaDisplayType GetByName(string name)
        {
            // Both sides are lowered, so "abc" matches a stored "ABC". Two names that differ only
            // in case make SingleOrDefault throw, and the result is null when no name matches.
            return
                _uow.MediaDisplayTypes.SingleOrDefault(
                    x => x.Name.ToLower().Equals(name.ToLower()));
        }
    }
}
