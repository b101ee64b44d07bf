namespace Renrotec.DAL
{
    /// <summary>
    /// Lookups for CoinDispenser rows; Get and GetAll come from IRepository.
    /// </summary>
    public interface ICoinDispenserRepository : IRepository<CoinDispenser>
    {
    }
}
