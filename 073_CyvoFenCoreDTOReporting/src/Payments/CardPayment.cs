/*
 * A Payment made by card, adding the guest name, card number and type, approval and reference
 * codes, offline status and a payment name.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class CardPayment : Payment, ICardPayment
	{
		[DataMember]
		public string GuestName { get; set; }

		/// <summary>
		/// CardNumber is a string, so any masking or formatting is kept exactly as supplied.
		/// </summary>
		[DataMember]
		public string CardNumber { get; set; }

		[DataMember]
		public string CardType { get; set; }

		[DataMember]
		public string ApprovalCode { get; set; }

		[DataMember]
		public string ReferencCode { get; set; }

		[DataMember]
		public OfflineStatusType OfflineStatus { get; set; }

		[DataMember]
		public string PaymentName { get; set; }
	}
}
