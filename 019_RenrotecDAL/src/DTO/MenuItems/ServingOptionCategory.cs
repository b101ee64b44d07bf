namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A serving option category.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServingOptionCategory : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the serving option id.
        /// </summary>
        /// <value>
        /// The serving option id.
        /// </value>
        [DataMember]
        public Guid ServingOptionCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the order in which the serving option is displayed in the site.
        /// </summary>
        /// <value>
        /// The display order.
        /// </value>
        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the maximum allowed.
        /// </summary>
        /// <value>
        /// The maximum allowed.
        /// </value>
        [DataMember]
        public Nullable<int> MaxAllowed { get; set; }

        /// <summary>
        /// Gets or sets the minimum various entities required.
        /// </summary>
        /// <value>
        /// The minimum required.
        /// </value>
        [DataMember]
        public int MinRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the auto apply options to like components is enabled. 
        ///  
        /// When enabled, if an option in this option category is applied to 
        /// a menu item component, then the same option will be applied to same 
        /// type of component in all other menu items on the site. 
        /// 
        /// A type is defined as a component's name which is unique for all components on the site.
        /// </summary>
        /// <value>
        /// true if [auto apply options to like components]; otherwise, false.
        /// </value>
        [DataMember]
        public bool AutoApplyOptionsToLikeComponents { get; set; }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>
        /// The background color.
        /// </value>
        [DataMember]
        public string BackgroundColor { get; set; }
#endregion

        /// <summary>
        /// Gets the serving option category tag.
        /// </summary>
        /// <value>
        /// The serving option category tag.
        /// </value>
        [DataMember]
        public ServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
    }
}
