namespace Renrotec.DAL
{
    /// <summary>
    /// Lookups for SiteMenuItemLocationRoute rows; Get and GetAll come from IRepository.
    /// </summary>
    public interface ISiteMenuItemLocationRouteRepository : IRepository<SiteMenuItemLocationRoute>
    {
    }
}
