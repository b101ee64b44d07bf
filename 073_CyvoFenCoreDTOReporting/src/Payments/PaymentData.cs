/*
 * Collects a report's payments by kind (cash, alternate, credit card, offline, gift card and
 * deposits applied), with a decimal total beside most lists. Each list is typed to the class that
 * carries that kind's fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	[Serializable]
	[DataContract]
	public class PaymentData
	{
		/// <summary>
		/// Every list starts empty for objects built with new; DataContractSerializer skips this
		/// constructor, so any list missing from a payload stays null.
		/// </summary>
		public PaymentData()
		{
			CashPayments = new List<Payment>();
			AlternatePayments = new List<AlternatePayment>();
			CreditCardPayments = new List<CardPayment>();
			OfflinePayments = new List<CardPayment>();
			GiftCardPayments = new List<CardPayment>();
			DepositsApplied = new List<Payment>();
		}

		[DataMember]
		public List<Payment> CashPayments { get; set; }

		/// <summary>
		/// Totals are set apart from the lists and are not summed here.
		/// </summary>
		[DataMember]
		public decimal CashTotal { get; set; }

		[DataMember]
		public List<AlternatePayment> AlternatePayments { get; set; }

		[DataMember]
		public decimal AlternateTotal { get; set; }

		[DataMember]
		public List<CardPayment> CreditCardPayments { get; set; }

		[DataMember]
		public decimal CreditTotal { get; set; }

		/// <summary>
		/// OfflinePayments is the only list with no matching total.
		/// </summary>
		[DataMember]
		public List<CardPayment> OfflinePayments { get; set; }

		[DataMember]
		public List<CardPayment> GiftCardPayments { get; set; }

		[DataMember]
		public decimal GiftCardTotal { get; set; }

		[DataMember]
		public List<Payment> DepositsApplied { get; set; }

		[DataMember]
		public decimal DepositsAppliedTotal { get; set; }
	}
}
