/*
 * Holds one break as recorded against a schedule: its id, name and numeric type, the scheduled
 * date and time, and the clock-out and clock-in with their dates, times, remarks and violation
 * flags, plus the duration.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public class BreakRecord
    {
		[DataMember]
		public int BreakId { get; set; }

		[DataMember]
		public string BreakName { get; set; }

		[DataMember]
		public int BreakType { get; set; }

		/// <summary>
		/// Dates, times and Duration are separate preformatted strings, so nothing here parses or
		/// checks them against each other.
		/// </summary>
		[DataMember]
		public string BreakScheduleDate { get; set; }

		[DataMember]
		public string BreakScheduleTime { get; set; }

		[DataMember]
		public bool ClockInViolation { get; set; }

		[DataMember]
		public bool ClockOutViolation { get; set; }

		[DataMember]
		public string ClockOutDate { get; set; }

		[DataMember]
		public string ClockOutTime { get; set; }

		[DataMember]
		public string ClockInDate { get; set; }

		[DataMember]
		public string ClockInTime { get; set; }

		[DataMember]
		public string ClockInRemarks { get; set; }

		[DataMember]
		public string ClockOutRemarks { get; set; }

		[DataMember]
		public string Duration { get; set; }

        /// <summary>
        /// IsTimeLog and Timestamp are the only members without [DataMember].
        /// </summary>
        public bool IsTimeLog { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
