/*
 * Result holding a single flag for whether a check was cancelled.
 */
namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingCheckCancelled
    {
        public bool IsCancelled { get; set; }
    }
}
