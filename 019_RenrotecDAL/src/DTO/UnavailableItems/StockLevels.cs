/*
 * Snapshot of menu-item and component stock levels, with the time it was last updated and a flag
 * on hiding unavailable entries in the UI; both lists start empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.UnavailableItems
{
	[DataContract, Serializable]
	public class StockLevels
	{
		[DataMember]
		public DateTime LastUpdatedTimeStamp { get; set; }

		[DataMember]
		public bool HideUnavailableInUI { get; set; }

		[DataMember]
		public List<StockLevel> MenuItems { get; set; }

		[DataMember]
		public List<StockLevel> Components { get; set; }

		public StockLevels()
		{
			MenuItems = new List<StockLevel>();
			Components = new List<StockLevel>();
		}


	}
}
