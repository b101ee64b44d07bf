/*
 * Request for a table reset, carrying one session id.
 */
using System;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingTableResetRequest
    {
        public Guid SessionId { get; set; }
    }
}
