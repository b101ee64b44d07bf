/*
 * Job record with a name, a description and an optional external code. It owns lists of adjustment
 * reasons, payment options, area accesses, permissions and workflows, and is linked many-to-many
 * to users through the UserJobs join table.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using global::Renrotec.Integration.Attributes;

    public class Job
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Job()
        {
            Users = new List<User>();
            JobAdjustmentReasons = new List<JobAdjustmentReason>();
            JobPaymentOptions = new List<JobPaymentOption>();
            JobAreaAccesses = new List<JobAreaAccess>();
            JobPermissions = new List<JobPermission>();
            JobWorkflows = new List<JobWorkflow>();
        }

        [Key]
        public Guid JobId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int? ExternalCode { get; set; }

        public ICollection<JobAdjustmentReason> JobAdjustmentReasons { get; set; }

        public ICollection<JobPaymentOption> JobPaymentOptions { get; set; }

        public ICollection<JobAreaAccess> JobAreaAccesses { get; set; }

        public ICollection<JobPermission> JobPermissions { get; set; }

        public ICollection<JobWorkflow> JobWorkflows { get; set; }

        /// <summary>
        /// Only Users is virtual; the five job-specific lists are not.
        /// </summary>
        [JoinTable("UserJobs")]
        public virtual ICollection<User> Users { get; set; }
    }
}
