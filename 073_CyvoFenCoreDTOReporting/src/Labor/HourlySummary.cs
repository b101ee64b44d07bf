/*
 * Summarizes a business day's labor against sales: sold, advanced and net sales totals, total
 * labor cost and labor percentage, plus the list of HourlyRecord entries behind them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
	[Serializable]
	[DataContract]
	public class HourlySummary : IBusinessDate
	{
		/// <summary>
		/// Starts HourlyRecords as an empty list; DataContractSerializer skips this constructor, so
		/// a payload without the list leaves it null.
		/// </summary>
		public HourlySummary()
		{
			HourlyRecords = new List<HourlyRecord>();
		}

		[DataMember]
		public String BusinessDate { get; set; }

		[DataMember]
		public DateTime BusinessDateTime { get; set; }

		[DataMember]
		public decimal TotalNetSold { get; set; }

		[DataMember]
		public decimal TotalNetAdvanced { get; set; }

		/// <summary>
		/// The totals are plain settable values; nothing here sums HourlyRecords, so whoever fills
		/// the object must keep them consistent.
		/// </summary>
		[DataMember]
		public decimal TotalNetSales { get; set; }

		[DataMember]
		public decimal TotalLaborCost { get; set; }

		[DataMember]
		public decimal LaborPercentage { get; set; }

		[DataMember]
		public List<HourlyRecord> HourlyRecords { get; set; }
	}
}
