/*
 * Extends DataPoint with a category Guid and a percentage, so it inherits Title, Value, Quantity,
 * Key and the default Scale of 2.
 */
using CyvoFen.Core.DTO.Reporting.Shared;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
	[DataContract]
	public class CategoryLaborDataPoint : DataPoint, ICategoryLaborDataPoint
	{
		[DataMember]
		public Guid CategoryId { get; set; }

		[DataMember]
		public decimal Percentage { get; set; }
	}
}
