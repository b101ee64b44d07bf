/*
 * Holds paid-out totals as a list of DataPoint, started empty by the constructor.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Core.DTO.Reporting.Shared;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class PaidoutSummary
	{
		public PaidoutSummary()
		{
			Paidouts = new List<DataPoint>();
		}

		[DataMember]
		public List<DataPoint> Paidouts { get; set; }
	}
}
