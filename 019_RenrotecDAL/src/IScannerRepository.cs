namespace Renrotec.DAL
{
    /// <summary>
    /// Lookups for Scanner rows; Get and GetAll come from IRepository.
    /// </summary>
    public interface IScannerRepository : IRepository<Scanner>
    {
    }
}
