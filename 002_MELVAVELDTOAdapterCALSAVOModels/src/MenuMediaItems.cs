/*
 * Groups four Guid references and an optional display position into one data-contract record.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class MenuMediaItems
	{
		[DataMember()]
		public System.Guid MenuMediaItemId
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
		public System.Guid MediaItemId
		{
			
			get;
			set;
		}
				/// <summary>
				/// Nullable, so a missing position stays null instead of reading as 0.
				/// </summary>
				[DataMember()]
		public Nullable<System.Int32> DisplayOrder
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid MediaItemPresentationTypeId
		{
			
			get;
			set;
		}
	}
}
