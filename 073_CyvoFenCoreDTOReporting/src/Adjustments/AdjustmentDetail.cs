/*
 * Carries one adjusted item for reporting: where and on which check it happened, the item with its
 * price and quantities, the adjustment type, reason and amounts, and the user it is tied to.
 */
using System;
using CyvoFen.Core.DTO.Reporting.User;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Adjustments
{
	[Serializable]
	[DataContract]
	public class AdjustmentDetail : IAdjustmentDetail
	{
		[DataMember]
		public DateTime BusinessDate { get; set; }

		[DataMember]
		public string Area { get; set; }

		[DataMember]
		public int CheckNumber { get; set; }

		[DataMember]
		public string ItemName { get; set; }

		/// <summary>
		/// Both quantities are decimal rather than int, so fractional counts pass through without
		/// rounding.
		/// </summary>
		[DataMember]
		public decimal ItemQuantity { get; set; }

		[DataMember]
		public decimal RefundQuantity { get; set; }

		[DataMember]
		public decimal ItemPrice { get; set; }

		[DataMember]
		public string AdjustmentType { get; set; }

		[DataMember]
		public string AdjustmentReason { get; set; }

		[DataMember]
		public decimal AdjustmentAmount { get; set; }

		[DataMember]
		public decimal RefundAmount { get; set; }

		/// <summary>
		/// The name, key code and Guid form the same user identity that Payment and JobRecord
		/// carry.
		/// </summary>
		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string UserKeyCode { get; set; }

		[DataMember]
		public Guid UserId { get; set; }
	}
}
