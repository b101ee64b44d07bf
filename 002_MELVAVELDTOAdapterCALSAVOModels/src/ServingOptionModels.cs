/*
 * Data contracts for serving options, their categories, and the per-language text, media links and
 * tags attached to them. Each class is a flat set of public auto-properties with no logic. Every
 * property carries [DataMember], so DataContractSerializer writes it under its exact property
 * name, and [Serializable] also lets formatter-based serializers copy the backing fields. No class
 * here validates values or links records; consumers match records on shared Guid properties such
 * as ServingOptionCategoryId and ServingOptionId.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    /// No DataMember sets Name or Order, so DataContractSerializer uses each property name as the
    /// element name and orders members alphabetically. Renaming a property changes both its name on
    /// the wire and possibly its position.
    /// </summary>
    [DataContract, Serializable]
    public class ServingOptionCategories
    {
        [DataMember]
        public Guid ServingOptionCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }

        /// <summary>
        /// MinRequired is a plain int while MaxAllowed is nullable, so only the upper bound can be
        /// absent. Nothing here checks that MinRequired stays at or below MaxAllowed, or that
        /// either is non-negative.
        /// </summary>
        [DataMember]
        public int MinRequired { get; set; }

        [DataMember]
        public Guid? ServingOptionCategoryTagId { get; set; }

        [DataMember]
        public int? MaxAllowed { get; set; }

        [DataMember]
        public bool AutoApplyOptionsToLikeComponents { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }
    }

    [DataContract, Serializable]
    public class ServingOptionCategoryLocalizations
    {
        [DataMember]
        public Guid ServingOptionCategoryLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid ServingOptionCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    [DataContract, Serializable]
    public class ServingOptionCategoryMediaItems
    {
        [DataMember]
        public Guid ServingOptionCategoryMediaItemId { get; set; }

        [DataMember]
        public Guid MenuIteServingOptionCategoryId { get; set; }

        [DataMember]
        public Guid MediaItemId { get; set; }

        [DataMember]
        public int? DisplayOrder { get; set; }

        [DataMember]
        public Guid? MediaItemPresentationTypeId { get; set; }
    }

    [DataContract, Serializable]
    public class ServingOptionCategoryTags
    {
        [DataMember]
        public Guid ServingOptionCategoryTagId { get; set; }

        [DataMember]
        public string TagName { get; set; }
    }

    [DataContract, Serializable]
    public class ServingOptionLocalizations
    {
        [DataMember]
        public Guid ServingOptionLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid ServingOptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    [DataContract, Serializable]
    public class ServingOptionMediaItems
    {
        [DataMember]
        public Guid ServingOptionMediaItemId { get; set; }

        [DataMember]
        public Guid ServingOptionId { get; set; }

        [DataMember]
        public Guid MediaItemId { get; set; }

        [DataMember]
        public int? DisplayOrder { get; set; }

        /// <summary>
        /// This MediaItemPresentationTypeId is a non-nullable Guid, unlike the nullable one in
        /// ServingOptionCategoryMediaItems, so copying between the two classes needs an explicit
        /// choice for the null case.
        /// </summary>
        [DataMember]
        public Guid MediaItemPresentationTypeId { get; set; }
    }

    [DataContract, Serializable]
    public class ServingOptions
    {
        [DataMember]
        public Guid ServingOptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// The lowercase 'id' is part of the serialized member name, so readers and mappers must
        /// use this exact spelling.
        /// </summary>
        [DataMember]
        public Guid ServingOptionCategoryid { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }

        /// <summary>
        /// Nullable, so an unset value stays distinct from 0. As a double it is stored in binary
        /// floating point, and decimal text may not round-trip exactly.
        /// </summary>
        [DataMember]
        public double? ChangeMenuItemTotalPriceByPct { get; set; }

        [DataMember]
        public string PrepDescription { get; set; }

        [DataMember]
        public int? PrepType { get; set; }

        [DataMember]
        public bool IsActive { get; set; }       
        
        [DataMember]
        public int? KitchenTiming { get; set; }
    }
}
