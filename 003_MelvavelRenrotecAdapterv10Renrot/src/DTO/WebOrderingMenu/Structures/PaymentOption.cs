/*
 * Describes a payment option: id, name, description, active flag, card-number settings and an
 * Interface code. It holds both PaymentOptionTypeId and the full PaymentOptionType object.
 * PaymentOptionSemiCompressed has the same members except the nested type object.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PaymentOption
	{
		[DataMemberAttribute()]
		public bool AllowPartialPaymentOfCheck
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string DefaultPmsCardNumber
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Description
		{
			get; set;
		}

		/// <summary>
		/// This is a plain int, unlike the nullable ExternalCode on the menu types, so an absent
		/// code reads as 0.
		/// </summary>
		[DataMemberAttribute()]
		public int ExternalCode
		{
			get; set;
		}

		[DataMemberAttribute()]
		public int Interface
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsActive
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Name
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid PaymentOptionId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public PaymentOptionType PaymentOptionType
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid PaymentOptionTypeId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool RequireCaptureOfPmsCardNumber
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsCyvoFenPay
		{
			get; set;
		}
	}
}
