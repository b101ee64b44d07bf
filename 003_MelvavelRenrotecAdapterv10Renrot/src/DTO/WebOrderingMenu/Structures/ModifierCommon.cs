/*
 * Data contracts for modifier rules and serving options, mostly in three tiers. The full type
 * nests full children. The SemiCompressed type keeps the same scalar members but points at lighter
 * nested types. The Compressed type keeps only the id and, where present, ExternalCode. Each
 * plural wrapper holds one array of its element type. DataContractSerializer matches members by
 * name in the shared namespace, so renaming a member in one tier stops it matching data written
 * under the old name.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class Rule
	{
		[DataMember]
		public System.Guid RuleId { get; set; }

		[DataMember]
		public bool DefaultComponentsAreFree { get; set; }

		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Unlike the other counts, this is nullable. A missing element stays null here, while
		/// FreeUpTo, MaxAllowed, MaxUnique and MinRequired fall back to 0, so only FreeAfter can
		/// tell "unset" apart from zero.
		/// </summary>
		[DataMember]
		public int? FreeAfter { get; set; }

		[DataMember]
		public int FreeUpTo { get; set; }

		[DataMember]
		public int MaxAllowed { get; set; }

		[DataMember]
		public int MaxUnique { get; set; }

		[DataMember]
		public int MinRequired { get; set; }

		[DataMember]
		public string Name
{ get; set; }
	}

	/// <summary>
	/// Reference form of Rule that keeps only RuleId. The limits and flags can only be reached by
	/// matching this id against a full Rule.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class RuleCompressed
	{
		[DataMember]
		public System.Guid RuleId { get; set; }
	}

	/// <summary>
	/// The single member shares its type's name. With no Name given on DataMember, the array is
	/// written under the element name Rule, and a missing element leaves the array null.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class Rules
	{
		[DataMember]
		public Rule[] Rule { get; set; }
	}

	/// <summary>
	/// Full serving option that nests the full category and the pricing arrays.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOption
	{
		[DataMember]
		public System.Guid ServingOptionId { get; set; }

		/// <summary>
		/// This percentage is a float, so a value such as 0.1 is stored only approximately.
		/// </summary>
		[DataMember]
		public float ChangeMenuItemTotalPriceByPct { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int DisplayOrder { get; set; }

		/// <summary>
		/// Null means no code was supplied, which is distinct from a code of 0.
		/// </summary>
		[DataMember]
		public int? ExternalCode { get; set; }

		[DataMember]
		public bool IsActive { get; set; }

		[DataMember]
		public bool IsDefault { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public ServingOptionCategory ServingOptionCategory { get; set; }
		[DataMember]
		public PricingOverride[] PricingOverrides { get; set; }
		[DataMember]
		public PricingLevel[] PricingLevels { get; set; }
	}
	/// <summary>
	/// Same scalar members as ServingOption, but its category and pricing arrays use the Compressed
	/// types. Its category is the Compressed form, not ServingOptionCategorySemiCompressed, so only
	/// the id and ExternalCode of the category survive.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionSemiCompressed
	{
		[DataMember]
		public System.Guid ServingOptionId { get; set; }

		[DataMember]
		public float ChangeMenuItemTotalPriceByPct { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int DisplayOrder { get; set; }

		[DataMember]
		public int? ExternalCode { get; set; }

		[DataMember]
		public bool IsActive { get; set; }

		[DataMember]
		public bool IsDefault { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public ServingOptionCategoryCompressed ServingOptionCategory { get; set; }
		[DataMember]
		public PricingOverrideCompressed[] PricingOverrides { get; set; }
		[DataMember]
		public PricingLevelCompressed[] PricingLevels { get; set; }
	}

	/// <summary>
	/// Smallest form, with only the id and ExternalCode. That is enough to match a full
	/// ServingOption by either key.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionCompressed
	{
		[DataMember]
		public System.Guid ServingOptionId { get; set; }

		[DataMember]
		public int? ExternalCode { get; set; }
	}

	/// <summary>
	/// Wrapper for full categories. The SemiCompressed wrapper below keeps the same member name
	/// with the lighter element type, so both produce the same element names.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionCategories
	{
		[DataMember]
		public ServingOptionCategory[] ServingOptionCategory { get; set; }
	}

	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionCategoriesSemiCompressed
	{
		[DataMember]
		public ServingOptionCategorySemiCompressed[] ServingOptionCategory { get; set; }
	}

	/// <summary>
	/// Full category. MaxAllowed and MinRequired are plain ints, so a missing element reads as 0
	/// for both.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionCategory
	{
		[DataMember]
		public System.Guid ServingOptionCategoryId { get; set; }

		[DataMember]
		public bool AutoApplyOptionsToLikeComponents { get; set; }

		[DataMember]
		public string BackgroundColor { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int DisplayOrder { get; set; }

		[DataMember]
		public int? ExternalCode { get; set; }

		[DataMember]
		public int MaxAllowed { get; set; }

		[DataMember]
		public int MinRequired { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public bool PromptForConfirmation { get; set; }

		/// <summary>
		/// The full tag object. The SemiCompressed category swaps it for the tag type that keeps
		/// only the nullable id.
		/// </summary>
		[DataMember]
		public ServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
	}

	/// <summary>
	/// Same members as ServingOptionCategory except the tag, which drops TagName.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionCategorySemiCompressed
	{
		[DataMember]
		public System.Guid ServingOptionCategoryId { get; set; }

		[DataMember]
		public bool AutoApplyOptionsToLikeComponents { get; set; }

		[DataMember]
		public string BackgroundColor { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int DisplayOrder { get; set; }

		[DataMember]
		public int? ExternalCode { get; set; }

		[DataMember]
		public int MaxAllowed { get; set; }

		[DataMember]
		public int MinRequired { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public bool PromptForConfirmation { get; set; }

		[DataMember]
		public ServingOptionCategoryTagCompressed ServingOptionCategoryTag { get; set; }
	}

	/// <summary>
	/// Id and ExternalCode only. This is the category form nested inside
	/// ServingOptionSemiCompressed.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionCategoryCompressed
	{
		[DataMember]
		public System.Guid ServingOptionCategoryId { get; set; }

		[DataMember]
		public int? ExternalCode { get; set; }
	}

	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionCategoryTag
	{
		/// <summary>
		/// The id is nullable even in the full tag, so a category can carry a tag object whose id
		/// is null.
		/// </summary>
		[DataMember]
		public Guid? ServingOptionCategoryTagId { get; set; }

		[DataMember]
		public string TagName { get; set; }
	}

	[Serializable]
	[DataContract(Namespace="Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionCategoryTagCompressed
	{
		[DataMember]
		public Guid? ServingOptionCategoryTagId { get; set; }
	}

	/// <summary>
	/// Wrapper holding an array of full serving options under the member name ServingOption.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptions
	{
		[DataMember]
		public ServingOption[] ServingOption { get; set; }
	}

	/// <summary>
	/// Mirrors ServingOptions under the same member name, with semi-compressed elements in the
	/// array.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Structures")]
	public class ServingOptionsSemiCompressed
	{
		[DataMember]
		public ServingOptionSemiCompressed[] ServingOption { get; set; }
	}
}
