/*
 * Links a user to a job; only Job is a DataMember, so the three ids are not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class UserJob
    {
        public Guid UserJobId { get; set; }

        public Guid JobId { get; set; }

        public Guid UserId { get; set; }

        [DataMember]
        public Job Job { get; set; }
    }
}
