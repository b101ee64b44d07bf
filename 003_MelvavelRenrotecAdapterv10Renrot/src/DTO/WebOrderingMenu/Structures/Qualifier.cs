/*
 * Names a qualifier by id, with an OrderItemQuantityRequired count, the menu item ids it lists and
 * a HasCombo flag. MenuItemIds is null, not empty, when absent, and the count reads as 0.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;
	
	[Serializable()]
	[DataContractAttribute()]
	public partial class Qualifier
	{
		[DataMemberAttribute()]
		public System.Guid QualifierId
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public string Name
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public int OrderItemQuantityRequired
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public System.Guid[] MenuItemIds
		{
			get; set;
		}
		
		[DataMemberAttribute()]
		public bool HasCombo
		{
			get; set;
		}
	}
}
