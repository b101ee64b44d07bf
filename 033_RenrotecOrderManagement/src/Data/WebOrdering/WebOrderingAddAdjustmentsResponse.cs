/*
 * Returns a check id with an array of adjustments, in the same shape as the request.
 */
using System;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingAddAdjustmentsResponse
    {
        public Guid CheckId { get; set; }
        public WebOrderingAdjustment[] Adjustments { get; set; }
    }
}
