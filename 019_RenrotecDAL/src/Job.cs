/*
 * Describes a job: a required ntext name and description, an optional labor category, schedule
 * enforcement, a tip share percentage and a tip declaration rule. Four optional clock-in and
 * clock-out values each have their own allow-override flag. Six child collections link the job to
 * user pay rates, payment options, permissions, area access, adjustment reasons and workflows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Renrotec.DAL.Commons.Enumerators;
namespace Renrotec.DAL
{
    public class Job
    {
        public Job()
        {
            // Only UserJobRates is created here; the other five collections are not set by this
            // constructor, so they stay null on a new object until assigned or loaded.
            this.UserJobRates = new HashSet<UserJobRate>();
        }
        public System.Guid JobId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public Nullable<System.Guid> LaborCategoryId { get; set; }
        public bool EnforceSchedule { get; set; }
        /// <summary>
        /// Each of these four nullable values has its own AllowOverride flag below; nothing in this
        /// class ties either of them to EnforceSchedule.
        /// </summary>
        public Nullable<int> ClockInEarly { get; set; }
        public Nullable<int> ClockOutEarly { get; set; }
        public Nullable<int> ClockInLate { get; set; }
        public Nullable<int> ClockOutLate { get; set; }
        public bool ClockInEarlyAllowOverride { get; set; }
        public bool ClockOutEarlyAllowOverride { get; set; }
        public bool ClockInLateAllowOverride { get; set; }
        public bool ClockOutLateAllowOverride { get; set; }
        [Column(TypeName = "numeric")]
        public decimal TipSharePct { get; set; }
        public TipDeclarationRuleEnum TipDeclarationRule { get; set; }
        public virtual ICollection<UserJobRate> UserJobRates { get; set; }
        public virtual ICollection<JobPaymentOption> JobPaymentOptions { get; set; }
        public virtual ICollection<JobPermission> JobPermissions { get; set; }
        public virtual ICollection<JobAreasAccess> JobAreasAccesses { get; set; }
        public virtual ICollection<JobAdjustmentReason> JobAdjustmentReasons { get; set; }
        public virtual ICollection<JobWorkflow> JobWorkflows { get; set; }
    }
}
