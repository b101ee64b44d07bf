/*
 * Pairs a found user session with a SessionStore.
 */
using Renrotec.Common.Session;

namespace Renrotec.OrderManagement.Data
{
    public class FoundSessionResult
    {
        public SessionStore SessionStore { get; set; }
        public UserSession UserSession { get; set; }
    }
}
