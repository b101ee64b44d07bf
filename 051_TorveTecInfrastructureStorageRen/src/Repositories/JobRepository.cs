/*
 * Repository for Job entities that adds GetById on top of the inherited generic operations.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;
using System;
using System.Linq;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class JobRepository : Repository<Job>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public JobRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }

        public Job GetById(Guid id)
        {
            // Null when absent; SingleOrDefault throws if JobId is not unique among the rows.
            return _uow.Jobs.SingleOrDefault(x=> x.JobId == id);
        }
    }
}
