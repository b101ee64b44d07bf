namespace Renrotec.CacheManagement.WebOrdering.CacheManager.Contracts
{
    /// <summary>
    /// This is the service interface through which the cache manager service 
    /// will be invoked.
    /// </summary>
    public interface IWebOrderingCacheManager
    {
        /// <summary>
        /// Each method returns its data as text for web ordering, so callers parse the result
        /// themselves.
        /// </summary>
        string GetVoids();
        string GetDiscounts();
        string GetComps();
        string GetTaxExemptAdjustment();
        string GetLoyaltyPrograms();
        /// <summary>
        /// Returns the web ordering menu as text.
        /// </summary>
        string GetWebOrderingMenu();
        string GetGratuitites();
    }
}
