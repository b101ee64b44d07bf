/*
 * One labeled value for media reporting, adding charged tips to fields that match DataPoint:
 * title, value, quantity, scale and key.
 */
using System;
using CyvoFen.Core.DTO.Reporting.Shared;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class MediaDataPoint : IMediaDataPoint
	{
		[DataMember]
		public decimal ChargedTips { get; set; }

		[DataMember]
		public string Title { get; set; }

		[DataMember]
		public decimal Value { get; set; }

		/// <summary>
		/// It does not inherit from DataPoint, so Scale starts at 0 here rather than DataPoint's
		/// default of 2.
		/// </summary>
		[DataMember]
		public int Scale { get; set; }

		[DataMember]
		public string Key { get; set; }

		[DataMember]
		public double Quantity { get; set; }
	}
}
