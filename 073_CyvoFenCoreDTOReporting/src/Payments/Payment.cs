/*
 * Base record for one payment on a check: business date, area, location, check number, transaction
 * type, the payment, tip and total charge amounts, the user who applied it and when.
 * AlternatePayment and CardPayment extend it with method-specific fields.
 */
using System;
using CyvoFen.Core.DTO.Reporting.User;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class Payment : IPayment
	{
		[DataMember]
		public DateTime BusinessDate { get; set; }

		[DataMember]
		public string Area { get; set; }

		[DataMember]
		public string Location { get; set; }

		[DataMember]
		public int CheckNumber { get; set; }

		[DataMember]
		public string TransType { get; set; }

		/// <summary>
		/// The payment, tip and total charge amounts are three stored values; nothing here enforces
		/// that the total equals the other two.
		/// </summary>
		[DataMember]
		public decimal PaymentAmount { get; set; }

		[DataMember]
		public decimal TipAmount { get; set; }

		[DataMember]
		public decimal TotalChargeAmount { get; set; }

		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string UserKeyCode { get; set; }

		[DataMember]
		public Guid UserId { get; set; }

  	    /// <summary>
  	    /// TimeApplied records when the payment was applied, separately from BusinessDate.
  	    /// </summary>
  	    [DataMember]
		public DateTime TimeApplied { get; set; }
	}
}
