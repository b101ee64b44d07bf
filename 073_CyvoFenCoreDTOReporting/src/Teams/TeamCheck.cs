/*
 * One check in a team recap: its number, dollar amount and tip amount.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Teams
{
	[Serializable]
	[DataContract]
	public class TeamCheck
	{
		[DataMember]
		public int CheckNumber { get; set; }

		[DataMember]
		public decimal DollarAmount { get; set; }

		[DataMember]
		public decimal TipAmount { get; set; }
	}
}
