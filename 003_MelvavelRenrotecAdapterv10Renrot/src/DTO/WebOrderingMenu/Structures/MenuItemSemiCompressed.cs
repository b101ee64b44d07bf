/*
 * Carries a menu item with the same scalar members and names as MenuItem, so both read the same
 * flags, ids and prices from a payload. Only the nested members differ: components, serving
 * options, media, pricing overrides and pricing levels use Compressed types. For serving options,
 * overrides and levels, those types keep only ids, plus an external code for serving options. The
 * Guid arrays for exclusions, combo qualifiers, related items and promos match MenuItem's exactly.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemSemiCompressed
	{
		[DataMemberAttribute()]
		public System.Guid MenuItemId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool AgeVerificationRequired
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool AllowSaveToFavorite
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool AllowTakeAway
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string BackgroundColor
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Barcode
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid CourseId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Description
		{
			get; set;
		}

		[DataMemberAttribute()]
		public int DisplayOrder
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Nullable<int> ExternalCode
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool EnableSeatNumber
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool HideItemCustomizationOnAdd
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsActive
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsBYO
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsFeatured
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsPrepared
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsRefillable
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsSoldByWeight
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsTaxable
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid MenuItemTypeId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Name
		{
			get; set;
		}

		[DataMemberAttribute()]
		public int NumberOfPlacements
		{
			get; set;
		}

		/// <summary>
		/// This is a decimal that defaults to 0 when absent, so a zero refill price and a missing
		/// one look alike.
		/// </summary>
		[DataMemberAttribute()]
		public decimal RefillPrice
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool RequiresStaffToOrder
		{
			get; set;
		}

		/// <summary>
		/// This is a nullable float, so a missing tare weight stays null rather than 0.
		/// </summary>
		[DataMemberAttribute()]
		public System.Nullable<float> TareWeight
		{
			get; set;
		}

		[DataMemberAttribute()]
		public int Type
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool UseAutoWalkthrough
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid[] AdjustmentExclusions
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid[] ComboQualifierIds
		{
			get; set;
		}

		[DataMemberAttribute()]
		public ComponentCompressed[] Components
		{
			get; set;
		}

		/// <summary>
		/// Each entry carries only ServingOptionId and ExternalCode, so IsDefault and per-option
		/// price overrides are not available from this member.
		/// </summary>
		[DataMemberAttribute()]
		public MenuItemComponentServingOptionCompressed[] MenuItemComponentServingOptions
		{
			get; set;
		}

		[DataMemberAttribute()]
		public MenuItemMediaItemsCompressed MenuItemMediaItems
		{
			get; set;
		}

		/// <summary>
		/// PricingOverrideCompressed carries only PricingOverrideId, so Description, FixedPrice and
		/// the adjustment values are not available from this member.
		/// </summary>
		[DataMemberAttribute()]
		public PricingOverridesCompressed PricingOverrides
		{
			get; set;
		}

		/// <summary>
		/// Likewise, PricingLevelCompressed keeps only PricingLevelId, without Layer or Price.
		/// </summary>
		[DataMemberAttribute()]
		public PricingLevelsCompressed PricingLevels
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid[] RelatedMenuItems
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid[] TriggerPromoIds
		{
			get; set;
		}
	}
}
