/*
 * Groups media totals into payment and refund lists of MediaDataPoint, each with a separate
 * decimal total.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class MediaSummary : IMediaSummary
	{
		/// <summary>
		/// Lists start empty for objects built with new; DataContractSerializer skips this
		/// constructor, so omitted lists arrive null.
		/// </summary>
		public MediaSummary()
		{
			Payments = new List<MediaDataPoint>();
			Refunds = new List<MediaDataPoint>();
		}

		[DataMember]
		public List<MediaDataPoint> Payments { get; set; }

		/// <summary>
		/// The totals are set independently; nothing here sums the lists.
		/// </summary>
		[DataMember]
		public decimal PaymentsTotal { get; set; }

		[DataMember]
		public List<MediaDataPoint> Refunds { get; set; }

		[DataMember]
		public decimal RefundsTotal { get; set; }
	}
}
