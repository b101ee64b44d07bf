/*
 * Repository for Course entities that adds a lookup by CourseId.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class CourseRepository : Repository<Course>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public CourseRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public Course GetById(Guid id)
        {
            // Null when no course has the id and an exception when more than one does; an empty
            // Guid is queried like any other.
            return _uow.Courses.SingleOrDefault(x=> x.CourseId == id);
        }
    }
}
