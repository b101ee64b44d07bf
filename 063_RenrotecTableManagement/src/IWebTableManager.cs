/*
 * Single entry point that turns a web ordering request into its response.
 */
using Renrotec.OrderManagement.Data.WebOrdering;

namespace Renrotec.TableManagement
{
    public interface IWebTableManager
    {
        WebOrderingResponse GetResponse(WebOrderingRequest request);
    }
}
