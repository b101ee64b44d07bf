/*
 * Declares one entry point mapping a web ordering request to its response.
 */
using Renrotec.OrderManagement.Data.WebOrdering;

namespace Renrotec.OrderManagement {
    public interface IWebOrderManager {
        // Requests & Responses 
        WebOrderingResponse GetResponse(WebOrderingRequest request);
    }
}
