/*
 * Holds a user's rate for a job with an activation date; DataContractSerializer writes only Job,
 * so Rate, ActivationDate and the ids are lost.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class UserJobRate
    {
        public Guid UserJobRateId { get; set; }

        public Guid JobId { get; set; }

        public Guid UserId { get; set; }

        public decimal Rate { get; set; }

        public DateTime ActivationDate { get; set; }

        [DataMember]
        public Job Job { get; set; }
    }
}
