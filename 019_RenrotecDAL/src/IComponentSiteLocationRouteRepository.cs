namespace Renrotec.DAL
{
    /// <summary>
    /// Lookups for ComponentSiteLocationRoute rows; Get and GetAll come from IRepository.
    /// </summary>
    public interface IComponentSiteLocationRouteRepository : IRepository<ComponentSiteLocationRoute>
    {
    }
}
