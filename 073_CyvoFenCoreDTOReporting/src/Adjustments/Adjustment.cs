/*
 * Carries one adjustment row for reporting: the business date, a free-text type and reason, and
 * the adjusted and refunded amounts, kept as decimal so currency values are not rounded.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Adjustments
{
	[Serializable]
	[DataContract]
	public class Adjustment : IAdjustment
	{
		[DataMember]
		public DateTime BusinessDate { get; set; }

		[DataMember]
		public string AdjustmentType { get; set; }

		[DataMember]
		public string AdjustmentReason { get; set; }

		[DataMember]
		public decimal AdjustmentAmount { get; set; }

		[DataMember]
		public decimal RefundAmount { get; set; }
	}
}
