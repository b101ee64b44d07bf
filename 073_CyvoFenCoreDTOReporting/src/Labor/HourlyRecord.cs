/*
 * Holds the sales and labor figures for one hour of a business day, with running totals alongside
 * the per-hour values and the labor percentage and productivity.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
	[Serializable]
	[DataContract]
	public class HourlyRecord : IBusinessDate, IHourlyInfo, ILaborStats
	{
		/// <summary>
		/// The date is carried twice: once as text and once as a DateTime; nothing here keeps the
		/// two in sync.
		/// </summary>
		[DataMember]
		public string BusinessDate { get; set; }

		[DataMember]
		public DateTime BusinessDateTime { get; set; }

		[DataMember]
		public DateTime Hour { get; set; }

		[DataMember]
		public decimal HourlyNetSales { get; set; }

		/// <summary>
		/// TotalNetSales and TotalLaborCost sit beside the hourly values; the class stores both and
		/// derives neither.
		/// </summary>
		[DataMember]
		public decimal TotalNetSales { get; set; }

		[DataMember]
		public decimal HourlyLaborCost { get; set; }

		[DataMember]
		public decimal TotalLaborCost { get; set; }

		[DataMember]
		public decimal LaborPercentage { get; set; }

		[DataMember]
		public decimal LaborProductivity { get; set; }
	}
}
