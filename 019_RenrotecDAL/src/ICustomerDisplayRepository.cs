namespace Renrotec.DAL
{
    /// <summary>
    /// Lookups for CustomerDisplay rows; Get and GetAll come from IRepository.
    /// </summary>
    public interface ICustomerDisplayRepository : IRepository<CustomerDisplay>
    {
    }
}
