/*
 * A customer's enrollment in one loyalty program, with its adjustment reason id, name and point
 * balance.
 */
using System;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingProgramEnrollment
    {
        public Guid ProgramId { get; set; }
        public Guid AdjustmentReasonId { get; set; }
        public string Name { get; set; }

        public decimal Points { get; set; }
    }
}
