/*
 * Holds a job's schedule rules: EnforceSchedule plus four early/late clock-in and clock-out
 * limits, each paired with its own override flag.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class Job
    {
		public System.Guid JobId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Nullable<int> ExternalCode { get; set; }
		public bool EnforceSchedule { get; set; }
		/// <summary>
		/// Each limit is a nullable int with no unit stated here; null differs from zero, and
		/// nothing checks the sign.
		/// </summary>
		public Nullable<int> ClockInEarly { get; set; }
		public Nullable<int> ClockOutEarly { get; set; }
		public Nullable<int> ClockInLate { get; set; }
		public Nullable<int> ClockOutLate { get; set; }
		public bool ClockInEarlyAllowOverride { get; set; }
		public bool ClockOutEarlyAllowOverride { get; set; }
		public bool ClockInLateAllowOverride { get; set; }
		public bool ClockOutLateAllowOverride { get; set; }
		public Nullable<System.Guid> AccountId { get; set; }
	}
}
