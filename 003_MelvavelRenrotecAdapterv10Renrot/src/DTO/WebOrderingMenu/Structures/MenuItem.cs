/*
 * Carries one menu item's full settings as a data contract: scalar flags, ids and prices, plus
 * nested components, serving options, media, pricing overrides and pricing levels. Every member is
 * an auto-property marked DataMember with no Name or Order. The property name is therefore the
 * serialized element name, so renaming a property changes the contract. MenuItemSemiCompressed
 * repeats the same scalars and Guid arrays but swaps the nested members for their Compressed
 * types.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItem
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

		/// <summary>
		/// This is a plain Guid, not Guid?, so a payload without a course deserializes as
		/// Guid.Empty rather than null.
		/// </summary>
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

		/// <summary>
		/// This is nullable, so an item with no external code stays null instead of reading as 0
		/// like DisplayOrder or NumberOfPlacements.
		/// </summary>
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
		/// This is a decimal that defaults to 0 when absent, so a missing refill price and a zero
		/// one look the same.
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
		/// This is a nullable float, so an absent tare weight stays null.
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

		/// <summary>
		/// This array and the other Guid arrays below are null, not empty, when the payload omits
		/// them, so readers must check before iterating.
		/// </summary>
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
		public Component[] Components
		{
			get; set;
		}

		/// <summary>
		/// These are full MenuItemComponentServingOption objects, each with its own ServingOption
		/// and PricingOverride array. The semi-compressed form keeps only the id and external code
		/// for each one.
		/// </summary>
		[DataMemberAttribute()]
		public MenuItemComponentServingOption[] MenuItemComponentServingOptions
		{
			get; set;
		}

		[DataMemberAttribute()]
		public MenuItemMediaItems MenuItemMediaItems
		{
			get; set;
		}

		[DataMemberAttribute()]
		public PricingOverrides PricingOverrides
		{
			get; set;
		}

		[DataMemberAttribute()]
		public PricingLevels PricingLevels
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
