namespace Renrotec.DAL
{
    /// <summary>
    /// Lookups for PaymentOption rows; Get and GetAll come from IRepository.
    /// </summary>
    public interface IPaymentOptionRepository : IRepository<PaymentOption>
    {
    }
}
