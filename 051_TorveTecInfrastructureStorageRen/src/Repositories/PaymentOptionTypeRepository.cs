/*
 * Repository for PaymentOptionType entities with no methods of its own; all reads and writes go
 * through the generic base's set.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class PaymentOptionTypeRepository : Repository<PaymentOptionType>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public PaymentOptionTypeRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }
    }
}
