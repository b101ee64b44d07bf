/*
 * Groups the adjustment totals for reporting into three lists of DataPoint: voids, comps and
 * discounts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Core.DTO.Reporting.Shared;

namespace CyvoFen.Core.DTO.Reporting.Adjustments
{
	[Serializable]
	[DataContract]
	public class AdjustmentSummary : IAdjustmentSummary
	{
		/// <summary>
		/// Objects built with new start with empty lists rather than null; DataContractSerializer
		/// does not run this constructor, so a payload that omits a list leaves it null.
		/// </summary>
		public AdjustmentSummary()
		{
			Voids = new List<DataPoint>();
			Comps = new List<DataPoint>();
			Discounts = new List<DataPoint>();
		}

		[DataMember]
		public List<DataPoint> Voids { get; set; }

		[DataMember]
		public List<DataPoint> Comps { get; set; }

		[DataMember]
		public List<DataPoint> Discounts { get; set; }
	}
}
