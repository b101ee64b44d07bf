/*
 * Request to add an array of adjustments to the check named by CheckId.
 */
using System;

using Renrotec.DAL.DTO;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingAddAdjustmentsRequest
    {
        public Guid CheckId { get; set; }
        public WebOrderingAdjustment[] Adjustments { get; set; }
    }
}
