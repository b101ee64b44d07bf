/*
 * A keyed job record holding schedule-enforcement settings and six related collections of users,
 * payment options, adjustment reasons, area accesses, permissions and workflows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an Job entity.
	/// </summary>
	public class Job
	{
		/// <summary>
		/// Every collection starts empty, so links can be added to a new Job at once; the nullable
		/// and boolean fields keep their defaults.
		/// </summary>
		public Job()
        {
			Users = new List<User>();
            JobPaymentOptions = new List<JobPaymentOption>();
            JobAdjustmentReasons = new List<JobAdjustmentReason>();
            JobAreaAccesses = new List<JobAreaAccess>();
            JobPermissions = new List<JobPermission>();
            JobWorkflows = new List<JobWorkflow>();
        }
		
		[Key]
		public Guid JobId {get; set;}
		
		public string Name {get; set;}
		
		public string Description {get; set;}
		
		public int? ExternalCode {get; set;}
		
		public bool EnforceSchedule {get; set;}
		
		/// <summary>
		/// Each of the four nullable clock limits pairs with an allow-override flag below; null
		/// leaves that limit without a value.
		/// </summary>
		public int? ClockInEarly {get; set;}
		
		public int? ClockOutEarly {get; set;}
		
		public int? ClockInLate {get; set;}
		
		public int? ClockOutLate {get; set;}
		
		public bool ClockInEarlyAllowOverride {get; set;}
		
		public bool ClockOutEarlyAllowOverride {get; set;}
		
		public bool ClockInLateAllowOverride {get; set;}
		
		public bool ClockOutLateAllowOverride {get; set;}
		
		/// <summary>
		/// The collection properties are declared virtual, so a subclass such as a proxy may
		/// override them.
		/// </summary>
		public virtual ICollection<User> Users { get; set; }
        
		public virtual ICollection<JobPaymentOption> JobPaymentOptions { get; set; }

		public virtual ICollection<JobAdjustmentReason> JobAdjustmentReasons { get; set; }

		public virtual ICollection<JobAreaAccess> JobAreaAccesses { get; set; }

		public virtual ICollection<JobPermission> JobPermissions { get; set; }

		public virtual ICollection<JobWorkflow> JobWorkflows { get; set; }
		

	}
} 
