/*
 * Reads PaymentOption rows through an injected configuration unit of work, either all of them as a
 * query or one by id.
 */
using System;
using System.Linq;

namespace Renrotec.DAL
{
    public class PaymentOptionRepository : IPaymentOptionRepository
    {
        private readonly IConfigurationUnitOfWork _unitOfWork;

        public PaymentOptionRepository(IConfigurationUnitOfWork unitOfWork) { if (unitOfWork == null) { throw new ArgumentNullException("unitOfWork"); } _unitOfWork = unitOfWork; }

        public PaymentOption Get(Guid id)
        {
            // Returns null when no PaymentOptionId matches id.
            return GetAll().FirstOrDefault(e => e.PaymentOptionId == id);
        }

        public IQueryable<PaymentOption> GetAll()
        {
            return _unitOfWork.GetAll<PaymentOption>();
        }
    }
}
