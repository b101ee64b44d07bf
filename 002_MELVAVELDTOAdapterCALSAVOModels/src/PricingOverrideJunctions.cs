/*
 * Links a pricing override to optional menu, menu item, component and serving-option Guids under
 * its own non-nullable Guid key.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PricingOverrideJunctions
	{
		[DataMember()]
		public System.Guid PricingOverrideJunctionId
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Guid> MenuId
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
				/// Nullable, unlike the key, so a row can exist with no override attached; null
				/// also results when the element is absent.
				/// </summary>
				[DataMember()]
		public Nullable<System.Guid> PricingOverrideId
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
		public Nullable<System.Guid> MenuItemServingOptionId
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
	}
}
