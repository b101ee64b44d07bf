/*
 * Describes one promotion: texts, date and time bounds, type and display-event Guids, a delay in
 * seconds, an optional target menu item or category, and a URL with promo text.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PromoItems
	{
		[DataMember()]
		public System.Guid PromoItemId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Name
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Description
		{
			
			get;
			set;
		}
				/// <summary>
				/// All four bounds are non-nullable DateTime values, so absent ones deserialize as
				/// DateTime.MinValue; dates and times are kept in separate members.
				/// </summary>
				[DataMember()]
		public System.DateTime StartDate
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.DateTime EndDate
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.DateTime StartTime
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.DateTime EndTime
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid PromoTypeId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid PromoDisplayEventTypeId
		{
			
			get;
			set;
		}
				/// <summary>
				/// An integer that is 0 when absent; the class enforces no range on it.
				/// </summary>
				[DataMember()]
		public System.Int32 DelaySeconds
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
				[DataMember()]
		public Nullable<System.Guid> MenuItemCategoryId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String ExternalUrl
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String GeneralPromoText
		{
			
			get;
			set;
		}
	}
}
