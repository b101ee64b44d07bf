using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class CourseDal : GenericDal<Course>
    {
        protected override Func<Course, Guid> PrimaryKeyField
        {
            get { throw new NotImplementedException(); }
        }

        public override List<Course> SelectRecordAll()
        {
            // Materializes every course.
            return DataContext.Courses.Select(c => c).ToList();
        }

        public override Course SelectRecordById(Guid id)
        {
            throw new NotImplementedException();
        }


        public override Guid InsertRecord(Course entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
