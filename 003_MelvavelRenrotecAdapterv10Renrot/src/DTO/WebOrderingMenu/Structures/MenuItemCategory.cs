/*
 * Describes one menu category: id, name, description, colour, display flags, order and external
 * code, plus a full tag object and media list. MenuItemCategorySemiCompressed has the same scalars
 * but uses MenuItemCategoryTagCompressed and MenuItemCategoryMediaItemsCompressed.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategory
	{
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
		/// This is nullable, so a missing external code stays null and can be told apart from 0.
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

		/// <summary>
		/// This is null when the payload has no tag element, since reference-type members keep
		/// their default when absent.
		/// </summary>
		[DataMemberAttribute()]
		public MenuItemCategoryTag MenuItemCategoryTag
		{
			get; set;
		}

		[DataMemberAttribute()]
		public MenuItemCategoryMediaItems MenuItemCategoryMediaItems
		{
			get; set;
		}
	}
}
