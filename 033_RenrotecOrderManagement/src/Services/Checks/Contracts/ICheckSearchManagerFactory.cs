/*
 * Declares a factory that returns a SearchManager chosen from check search criteria.
 */
using Renrotec.OrderManagement.Data;

namespace Renrotec.OrderManagement.Services.Checks.Contracts
{
    public interface ICheckSearchManagerFactory
    {
        SearchManager Get(CheckSearchCriteria searchCriteria);
    }
}
