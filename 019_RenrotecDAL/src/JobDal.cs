/*
 * Data access for Job on GenericDal. Reads return a list or a single Job, with null when it is
 * absent, and an insert runs the base class's hooks around the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL
{
    public class JobDal : GenericDal<Job>, IJobDal
    {
        protected override Func<Job, Guid> PrimaryKeyField
        {
            get { return job => job.JobId; }
        }

        public override List<Job> SelectRecordAll()
        {
            return DataContext.Jobs.Select(job => job).ToList();
        }

        public override Job SelectRecordById(Guid id)
        {
            return DataContext.Jobs.Where(job => job.JobId == id).FirstOrDefault();
        }

        public override Guid InsertRecord(Job entity, Guid currentUser)
        {
            DataContext.Jobs.Add(entity);
            // The pre-insert hook runs after Add but before SaveChanges. The key is read only
            // after the post-insert hook, so it reflects any value set along the way.
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);

            return entity.JobId;
        }
    }
}
