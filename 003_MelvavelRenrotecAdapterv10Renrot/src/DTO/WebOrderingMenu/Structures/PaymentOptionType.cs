/*
 * Describes a payment option type by id, name, description, external code and an
 * EnumName/EnumValue pair; PaymentOption embeds it alongside a separate PaymentOptionTypeId.
 * EnumValue and ExternalCode read as 0 when absent.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PaymentOptionType
	{
		[DataMemberAttribute()]
		public string Description
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string EnumName
		{
			get; set;
		}

		[DataMemberAttribute()]
		public int EnumValue
		{
			get; set;
		}

		[DataMemberAttribute()]
		public int ExternalCode
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Name
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid PaymentOptionTypeId
		{
			get; set;
		}
	}
}
