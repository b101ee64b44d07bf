/*
 * Repository for PaymentOption entities that adds no methods; Add, Remove, Get, GetFiltered and
 * the rest come from the generic base.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork;

namespace TorveTec.Infrastructure.Storage.Renrotec.Repositories
{
    public class PaymentOptionRepository : Repository<PaymentOption>
    {
        private readonly IRenrotecUnitOfWork _uow;

        public PaymentOptionRepository(IRenrotecUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _uow = unitOfWork;
        }
    }
}
