/*
 * Pairs a job with an adjustment reason; the record has no key of its own.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class JobAdjustmentReason
    {
        public Guid JobId { get; set; }

        public Guid AdjustmentReasonId { get; set; }
    }
}
