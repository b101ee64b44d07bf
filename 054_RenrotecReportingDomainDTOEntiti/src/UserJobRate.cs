/*
 * Records a decimal rate for a user in a job, dated by ActivationDate, with a navigation property
 * to the Job only.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class UserJobRate
    {
        public System.Guid UserJobRateId { get; set; }
        public System.Guid UserId { get; set; }
        public System.Guid JobId { get; set; }
        public decimal Rate { get; set; }
        public System.DateTime ActivationDate { get; set; }
    
        public virtual Job Job { get; set; }
    }

}
