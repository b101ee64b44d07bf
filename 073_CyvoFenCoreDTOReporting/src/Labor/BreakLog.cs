/*
 * Holds one break alert entry for a punch: which break it is, when it was scheduled, its message,
 * and whether the user and a manager acknowledged it.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    /// <summary>
    /// Unlike most types here, this class has neither [Serializable] nor [DataContract].
    /// </summary>
    public class BreakLog
    {
		[DataMember]
		public string BreakName { get; set; }

		[DataMember]
		public int BreakId { get; set; }

		[DataMember]
		public Guid PunchId { get; set; }

		/// <summary>
		/// Timestamp is text while Schedule is a DateTime, so only Schedule can be compared or
		/// sorted as a time.
		/// </summary>
		[DataMember]
		public string Timestamp { get; set; }

		[DataMember]
		public DateTime Schedule { get; set; }

		[DataMember]
		public string Message { get; set; }

		[DataMember]
		public bool IsAcknowledgedByUser { get; set; }

		[DataMember]
		public string ManagerName { get; set; }

		[DataMember]
		public bool IsAcknowledgedByManager { get; set; }

		[DataMember]
		public BreakAlertType BreakAlertType { get; set; }
    }
}
