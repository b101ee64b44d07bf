/*
 * Validates check search criteria and wraps them in a new SearchManager; a null criteria argument
 * is rejected before any manager is built.
 */
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using CyvoFen.Framework.Core.Extensions;

namespace Renrotec.OrderManagement.Services.Checks
{
    public class CheckSearchFactory : ICheckSearchManagerFactory
    {
        public SearchManager Get(CheckSearchCriteria searchCriteria)
        {
            searchCriteria.ThrowIfNull(nameof(searchCriteria));

            return new SearchManager(searchCriteria);
        }
    }
}
