/*
 * Carries the sales and paid-out tip figures used for tip sharing: net, gross and qualifying
 * sales, and tips paid out, all as decimal.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.MoneyManagement
{
	[Serializable]
	[DataContract]
	public class TipShareSales
	{
		[DataMember]
		public decimal NetSales { get; set; }

		[DataMember]
		public decimal GrossSales { get; set; }

		[DataMember]
		public decimal QualifyingSales { get; set; }

		[DataMember]
		public decimal TipsPaidout { get; set; }
	}
}
