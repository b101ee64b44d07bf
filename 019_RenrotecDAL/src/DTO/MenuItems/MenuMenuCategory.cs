namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A menu item menu category.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuMenuCategory : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the menu menu category id.
        /// </summary>
        /// <value>
        /// The menu menu category id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        [DataMember]
        public virtual Guid MenuMenuCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the menu id.
        /// </summary>
        /// <value>
        /// The menu id.
        /// </value>
        [ScriptIgnore]
        [DataMember]
        public virtual Guid MenuId { get; set; }

        /// <summary>
        /// Boolean indicates if the menu id is specified.
        /// </summary>
        /// <value>
        /// True if the menu id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuIdSpecified { get { return menuIdSpecified; } set { menuIdSpecified = value; } }

        /// <summary>
        /// Gets or sets the menu item category id.
        /// </summary>
        /// <value>
        /// The menu item category id.
        /// </value>
        [ScriptIgnore]
        [DataMember]
        public virtual Guid MenuItemCategoryId { get; set; }

        /// <summary>
        /// Boolean indicates if the menu item category id is specified.
        /// </summary>
        /// <value>
        /// True if the menu item category id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuItemCategoryIdSpecified { get { return menuItemCategoryIdSpecified; } set { menuItemCategoryIdSpecified = value; } }

        /// <summary>
        /// Navigation property for the <see cref="MenuItemCategory"/> associated with this menu item menu category.
        /// </summary>
        /// <value>
        /// The menu item category.
        /// </value>
        [DataMember]
        public virtual MenuItemCategory MenuItemCategory { get; set; }

        /// <summary>
        /// Boolean indicates if the menu item category is specified.
        /// </summary>
        /// <value>
        /// True if the menu item category is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuItemCategorySpecified { get { return menuItemCategorySpecified; } set { menuItemCategorySpecified = value; } }

        #endregion

        #region Private Members

        /// <summary>
        /// The Specified flags in this class start true, so every value is written unless a caller
        /// turns it off. An unset Guid still goes out as Guid.Empty.
        /// </summary>
        private bool menuIdSpecified = true;

        /// <summary>
        /// MenuItemCategoryId is not XML-ignored, so this flag alone decides whether the id is
        /// written.
        /// </summary>
        private bool menuItemCategoryIdSpecified = true;

        /// <summary>
        /// Clearing this flag drops the nested category from XML and leaves the id fields
        /// untouched.
        /// </summary>
        private bool menuItemCategorySpecified = true;

        #endregion
    }
}
