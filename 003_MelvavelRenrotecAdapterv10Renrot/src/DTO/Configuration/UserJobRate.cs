/*
 * Pay rate for one user in one job, as a decimal with the date it takes effect; the Jobs
 * navigation property holds a single Job.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class UserJobRate
    {
        public Guid UserJobRateId { get; set; }

        public Guid UserId { get; set; }

        public Guid JobId { get; set; }

        public decimal Rate { get; set; }

        public DateTime ActivationDate { get; set; }

        public virtual Job Jobs { get; set; }
    }
}
