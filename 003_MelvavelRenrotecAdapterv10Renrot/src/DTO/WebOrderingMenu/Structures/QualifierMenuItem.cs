/*
 * Pairs one qualifier id with one menu item id, plus three flags: IsUpchargeComponent,
 * IsUpchargeServingOption and IsCombo. Unlike Qualifier's MenuItemIds array, each instance holds a
 * single menu item id, and absent Guids read as Guid.Empty.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;
	
	[Serializable()]
	[DataContractAttribute()]
	public partial class QualifierMenuItem
	{
		[DataMemberAttribute()]
		public System.Guid QualifierId
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public System.Guid MenuItemId
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public System.Guid Id
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public bool IsUpchargeComponent
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public bool IsUpchargeServingOption
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public bool IsCombo
		{
			get; set;
		}
	}
}
