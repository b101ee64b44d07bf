/*
 * Summarizes one team by its number: per-user sales and tips, the team's checks, and team sales
 * and tip totals.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Teams
{
	[Serializable]
	[DataContract]
	public class TeamRecapData
	{
        /// <summary>
        /// Both lists start empty; DataContractSerializer skips this constructor, so omitted lists
        /// stay null.
        /// </summary>
        public TeamRecapData()
        {
            UsersSales = new List<TeamUserSales>();
            TeamChecks = new List<TeamCheck>();
        }

		[DataMember]
		public int TeamNumber { get; set; }

        [DataMember]
        public List<TeamUserSales> UsersSales { get; set; }

        [DataMember]
		public List<TeamCheck> TeamChecks { get; set; }

		/// <summary>
		/// Team totals are stored values; nothing here sums UsersSales or TeamChecks.
		/// </summary>
		[DataMember]
		public decimal Sales { get; set; }

		[DataMember]
		public decimal Tips { get; set; }
	}
}
