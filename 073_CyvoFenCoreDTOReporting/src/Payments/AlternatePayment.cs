/*
 * A Payment that also carries a display name for the payment method.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class AlternatePayment : Payment, INamedPayment
	{
		[DataMember]
		public string PaymentName { get; set; }
	}
}
