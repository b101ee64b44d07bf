/*
 * Holds one user's sales and tips within a team recap, keyed by user Guid and name.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Teams
{
	[Serializable]
	[DataContract]
	public class TeamUserSales
	{
		[DataMember]
		public Guid UserId { get; set; }

		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public decimal Sales { get; set; }

		[DataMember]
		public decimal Tips { get; set; }
	}
}
