/*
 * Outcome of a lock attempt: a success flag and a message.
 */
namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingNSPayLockResponse
    {
        public string Message { get; set; }

        public bool Succeeded { get; set; }
    }
}
