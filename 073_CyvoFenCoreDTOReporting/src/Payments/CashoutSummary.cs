/*
 * Carries the figures for a cashout: gross and net sales, tip-share qualifying sales and amount,
 * and tips paid out, all as decimal.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class CashoutSummary
	{
		[DataMember]
		public decimal GrossSales { get; set; }

		[DataMember]
		public decimal NetSales { get; set; }

		[DataMember]
		public decimal TipShareQualifyingSales { get; set; }

		[DataMember]
		public decimal TipShareAmount { get; set; }

		[DataMember]
		public decimal TipsPaidout { get; set; }
	}
}
