/*
 * Defines serving option categories and their tags, each as an id-only Collapsed base and a full
 * derived type. ServingOptionCategory extends CollapsedServingOptionCategory with display and
 * selection settings and points to its tag through a collapsed tag reference.
 * ServingOptionCategoryTag extends CollapsedServingOptionCategoryTag with the tag name.
 * ServingOptionCategories and ServingOptionCategoryTags wrap lists of the full types and replace
 * them through SetList.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    #region ServingOptionCategories
    public class ServingOptionCategories : ICompositeEntity<ServingOptionCategory>
    {
        public ServingOptionCategories()
        {
            ServingOptionCategory = new List<Composite.ServingOptionCategory>();
        }
        #region ICompositeEntity<ServingOptionCategory> Members

        public void SetList(List<ServingOptionCategory> list)
        {
            this.ServingOptionCategory  = list;
        }

        public List<ServingOptionCategory> ServingOptionCategory { get; set; }
        #endregion
    }

    public class ServingOptionCategory : CollapsedServingOptionCategory
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public int MinRequired { get; set; }
        /// <summary>
        /// MinRequired always has a value, while a null MaxAllowed leaves the upper bound unset.
        /// </summary>
        public Nullable<int> MaxAllowed { get; set; }
        public bool AutoApplyOptionsToLikeComponents { get; set; }
        public string BackgroundColor { get; set; }
        public bool PromptForConfirmation { get; set; }

        /// <summary>
        /// Holds only the tag id; the name is carried by ServingOptionCategoryTag.
        /// </summary>
        public CollapsedServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
    }

    public class CollapsedServingOptionCategory
    {
        public System.Guid ServingOptionCategoryId { get; set; }
    }
    #region ServingOptionCategoryTags
    public class ServingOptionCategoryTags : ICompositeEntity<ServingOptionCategoryTag>
    {
        public ServingOptionCategoryTags()
        {
            this.ServingOptionCategoryTag = new List<ServingOptionCategoryTag>();
        }
        #region ICompositeEntity<ServingOptionCategoryTag> Members

        public void SetList(List<ServingOptionCategoryTag> list)
        {
            this.ServingOptionCategoryTag = list;
        }

        public List<ServingOptionCategoryTag> ServingOptionCategoryTag { get; set; }
        #endregion
    }

    public class CollapsedServingOptionCategoryTag
    {
        public System.Guid ServingOptionCategoryTagId { get; set; }
    }

    /// <summary>
    /// Deriving from the collapsed tag lets a full tag be stored wherever a tag reference is
    /// expected.
    /// </summary>
    public class ServingOptionCategoryTag : CollapsedServingOptionCategoryTag
    {
        public string TagName { get; set; }
    }
    #endregion
    #endregion
}
