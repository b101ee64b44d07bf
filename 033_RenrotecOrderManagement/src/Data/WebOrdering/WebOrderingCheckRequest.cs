/*
 * Request body that wraps one full check.
 */
namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingCheckRequest
    {
        public WebOrderingCheck Check { get; set; }
    }
}
