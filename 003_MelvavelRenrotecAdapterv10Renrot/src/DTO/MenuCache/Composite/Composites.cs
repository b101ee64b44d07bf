/*
 * Defines data-contract wrapper classes for localization data. Each wrapper holds one list of a
 * single item type and implements ICompositeEntity over that type. Every wrapper starts with an
 * empty list from its constructor, and SetList can swap that list out wholesale; the list is the
 * wrapper's only serialized member. AccountLanguage and AppLocalization are declared here as plain
 * data contracts. The menu cache's DataDefinition keeps these item types in bare lists rather than
 * inside these wrappers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    #region localization
    #region AdjustmentReasonLocalizations

    /// <summary>
    /// With [DataContract], DataContractSerializer writes only the members marked [DataMember],
    /// which here is the single list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AdjustmentReasonLocalizations : ICompositeEntity<AdjustmentReasonLocalization>
    {
        /// <summary>
        /// The constructor supplies a non-null empty list, so code that builds an instance can add
        /// items at once. DataContractSerializer does not run constructors when deserializing, so
        /// an instance read from data that lacks the list element ends up with a null list.
        /// </summary>
        public AdjustmentReasonLocalizations()
        {
            AdjustmentReasonLocalization = new List<AdjustmentReasonLocalization>();
        }

        /// <summary>
        /// Stores the caller's list reference rather than a copy, so later changes to that list
        /// show through this object. Passing null replaces the empty list with null.
        /// </summary>
        public void SetList(List<AdjustmentReasonLocalization> list)
        {
            AdjustmentReasonLocalization = list;
        }
        /// <summary>
        /// The member takes the singular item type name, so by default the serialized element for
        /// the list is named AdjustmentReasonLocalization, not AdjustmentReasonLocalizations; the
        /// same holds for every wrapper here.
        /// </summary>
        [DataMember]
        public List<AdjustmentReasonLocalization> AdjustmentReasonLocalization { get; set; }
    }

    #endregion
    #region AccountLanguages

    [Serializable]
    [DataContract]
    public class AccountLanguages : ICompositeEntity<AccountLanguage>
    {
        public AccountLanguages()
        {
            AccountLanguage = new List<AccountLanguage>();
        }

        public void SetList(List<AccountLanguage> list)
        {
            AccountLanguage = list;
        }
        [DataMember]
        public List<AccountLanguage> AccountLanguage { get; set; }
    }
    /// <summary>
    /// Pairs a Guid id with a Language string. AppLocalization carries a field of the same name and
    /// type, AccountLanguageId.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AccountLanguage
    {
        [DataMember]
        public Guid AccountLanguageId { get; set; }
        [DataMember]
        public string Language { get; set; }

    }

    #endregion

    #region AppLocalizations

    [Serializable]
    [DataContract]
    public class AppLocalizations : ICompositeEntity<AppLocalization>
    {
        public AppLocalizations()
        {
            AppLocalization = new List<AppLocalization>();
        }

        public void SetList(List<AppLocalization> list)
        {
            AppLocalization = list;
        }
        [DataMember]
        public List<AppLocalization> AppLocalization { get; set; }
    }
    /// <summary>
    /// Keyed by the pair AccountLanguageId and ViewId, with Value as the string for that pair.
    /// Nothing here enforces that the pair is unique, so a list can hold two entries for the same
    /// pair.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AppLocalization
    {
        [DataMember]
        public Guid AccountLanguageId { get; set; }
        [DataMember]
        public int ViewId { get; set; }
        [DataMember]
        public string Value { get; set; }

    }

    #endregion
    #region ComponentCategoryLocalizations

    [Serializable]
    [DataContract]
    public class ComponentCategoryLocalizations : ICompositeEntity<ComponentCategoryLocalization>
    {
        public ComponentCategoryLocalizations()
        {
            ComponentCategoryLocalization = new List<ComponentCategoryLocalization>();
        }

        public void SetList(List<ComponentCategoryLocalization> list)
        {
            ComponentCategoryLocalization = list;
        }
        [DataMember]
        public List<ComponentCategoryLocalization> ComponentCategoryLocalization { get; set; }
    }

    #endregion
    #region ComponentLocalizations

    [Serializable]
    [DataContract]
    public class ComponentLocalizations : ICompositeEntity<ComponentLocalization>
    {
        public ComponentLocalizations()
        {
            ComponentLocalization = new List<ComponentLocalization>();
        }

        public void SetList(List<ComponentLocalization> list)
        {
            ComponentLocalization = list;
        }
        [DataMember]
        public List<ComponentLocalization> ComponentLocalization { get; set; }
    }

    #endregion
    #region ConvenienceCenterCategoryLocalizations

    [Serializable]
    [DataContract]
    public class ConvenienceCenterCategoryLocalizations : ICompositeEntity<ConvenienceCenterCategoryLocalization>
    {
        public ConvenienceCenterCategoryLocalizations()
        {
            ConvenienceCenterCategoryLocalization = new List<ConvenienceCenterCategoryLocalization>();
        }

        public void SetList(List<ConvenienceCenterCategoryLocalization> list)
        {
            ConvenienceCenterCategoryLocalization = list;
        }
        [DataMember]
        public List<ConvenienceCenterCategoryLocalization> ConvenienceCenterCategoryLocalization { get; set; }
    }

    #endregion
    #region CourseLocalizations

    [Serializable]
    [DataContract]
    public class CourseLocalizations : ICompositeEntity<CourseLocalization>
    {
        public CourseLocalizations()
        {
            CourseLocalization = new List<CourseLocalization>();
        }

        public void SetList(List<CourseLocalization> list)
        {
            CourseLocalization = list;
        }
        [DataMember]
        public List<CourseLocalization> CourseLocalization { get; set; }
    }

    #endregion
    #endregion

}
