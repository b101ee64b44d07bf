/*
 * Ties a pricing level Guid and a menu Guid to several optional Guid references (menu item,
 * component, serving option, tax category), each null when not given.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PricingLevelJunctions
	{
		[DataMember()]
		public System.Guid PricingLevelJunctionId
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Guid> MenuItemComponentId
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Guid> MenuItemComponentServingOptionId
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Guid> MenuItemId
		{
			
			get;
			set;
		}
				/// <summary>
				/// DataContractSerializer uses this exact property spelling as the element name, so
				/// any data that is exchanged must match it character for character.
				/// </summary>
				[DataMember()]
		public System.Guid PricingLvelId
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Guid> TaxCategoryID
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Guid> ComponentId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid MenuId
		{
			
			get;
			set;
		}
	}
}
