/*
 * Carries the same category scalars as MenuItemCategory, with matching member names, but its tag
 * and media members use the Compressed types. The tag keeps only MenuItemCategoryTagId, so a
 * reader needing TagName has to match that id against a full MenuItemCategoryTag.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategorySemiCompressed
	{
		/// <summary>
		/// A missing id deserializes as Guid.Empty, not null.
		/// </summary>
		[DataMemberAttribute()]
		public System.Guid MenuItemCategoryId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string BackgroundColor
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Description
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool DisplayInConvenienceCenter
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool DisplayInGuestUI
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool DisplayInStaffUI
		{
			get; set;
		}

		[DataMemberAttribute()]
		public int DisplayOrder
		{
			get; set;
		}

		/// <summary>
		/// This is nullable like the full form, so an absent code stays null.
		/// </summary>
		[DataMemberAttribute()]
		public System.Nullable<int> ExternalCode
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsPaymentPreAuthRequired
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Name
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool ShouldUpSell
		{
			get; set;
		}

		[DataMemberAttribute()]
		public MenuItemCategoryTagCompressed MenuItemCategoryTag
		{
			get; set;
		}

		[DataMemberAttribute()]
		public MenuItemCategoryMediaItemsCompressed MenuItemCategoryMediaItems
		{
			get; set;
		}
	}
}
