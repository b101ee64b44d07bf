/*
 * Holds the same payment-option members as PaymentOption except the nested PaymentOptionType
 * object, keeping only PaymentOptionTypeId.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PaymentOptionSemiCompressed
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
		/// This is a non-nullable int, so a missing external code deserializes as 0.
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

		/// <summary>
		/// This is the only link to the option's type here; a reader needing its name or EnumValue
		/// has to match this id against a full PaymentOptionType.
		/// </summary>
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
