/*
 * A labeled value for reports: title, decimal value, quantity, a scale and a key, with Scale
 * defaulting to 2.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Shared
{
	[Serializable]
	[DataContract]
	public class DataPoint : IDataPoint
	{
		public DataPoint()
		{
			// Objects built with new get Scale 2; DataContractSerializer skips this constructor,
			// so a payload without Scale leaves it 0.
			Scale = 2;
		}

		[DataMember]
		public string Title { get; set; }

		[DataMember]
		public decimal Value { get; set; }

		[DataMember]
		public double Quantity { get; set; }

		[DataMember]
		public int Scale { get; set; }

		[DataMember]
		public string Key { get; set; }
	}
}
