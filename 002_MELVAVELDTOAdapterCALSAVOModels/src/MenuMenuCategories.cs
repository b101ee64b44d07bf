/*
 * Pairs a menu Guid and a category Guid under its own Guid id, with a featured flag, as a
 * serializable record.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class MenuMenuCategories
	{
		[DataMember()]
		public System.Guid MenuMenuCategoryId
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
				[DataMember()]
		public System.Guid MenuItemCategoryId
		{
			
			get;
			set;
		}
				/// <summary>
				/// Defaults to false when the input leaves it out.
				/// </summary>
				[DataMember()]
		public System.Boolean IsFeatured
		{
			
			get;
			set;
		}
	}
}
