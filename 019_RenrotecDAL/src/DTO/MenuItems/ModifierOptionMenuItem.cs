namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A modifier option menu item.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ModifierOptionMenuItem : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the modifier option menu item id.
        /// </summary>
        /// <value>
        /// The modifier option menu item id.
        /// </value>
        [DataMember]
        public virtual Guid ModifierOptionMenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the modifier option id.
        /// </summary>
        /// <value>
        /// The modifier option id.
        /// </value>
        [DataMember]
        public virtual Guid ModifierOptionId { get; set; }

        /// <summary>
        /// Boolean indicates if the modifier option id is specified.
        /// </summary>
        /// <value>
        /// True if the modifier option id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool ModifierOptionIdSpecified { get { return modifierOptionIdSpecified; } set { modifierOptionIdSpecified = value; } }

        /// <summary>
        /// Gets or sets the menu item id.
        /// </summary>
        /// <value>
        /// The menu item id.
        /// </value>
        [DataMember]
        public virtual Guid MenuItemId { get; set; }

        /// <summary>
        /// Boolean indicates if the menu item id is specified.
        /// </summary>
        /// <value>
        /// True if the menu item id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuItemIdSpecified { get { return menuItemIdSpecified; } set { menuItemIdSpecified = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is the default item.
        /// </summary>
        /// <value>
        /// true if this instance is the default item, false if not.
        /// </value>
        [DataMember]
        public virtual bool DefaultItem { get; set; }

        /// <summary>
        /// Boolean indicates if the default item is specified.
        /// </summary>
        /// <value>
        /// True if the default item is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool DefaultItemSpecified { get { return defaultItemSpecified; } set { defaultItemSpecified = value; } }

        /// <summary>
        /// Gets or sets the order in which the items is displayed in the site.
        /// </summary>
        /// <value>
        /// The display order.
        /// </value>
        [DataMember]
        public virtual int DisplayOrder { get; set; }

        /// <summary>
        /// Boolean indicates if the display order is specified.
        /// </summary>
        /// <value>
        /// True if the display order is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool DisplayOrderSpecified { get { return displayOrderSpecified; } set { displayOrderSpecified = value; } }

        /// <summary>
        /// Navigation property for the <see cref="MenuItem"/> associated with this modifier option menu item.
        /// </summary>
        /// <value>
        /// The menu item.
        /// </value>
        [DataMember]
        public virtual MenuItem MenuItem { get; set; }

        /// <summary>
        /// Boolean indicates if the menu item is specified.
        /// </summary>
        /// <value>
        /// True if the menu item is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuItemSpecified { get { return menuItemSpecified; } set { menuItemSpecified = value; } }

        #endregion

        #region Private Members
        
        /// <summary>
        /// These flags start true, so each value is written until a caller clears it. An id that
        /// was never set is written as Guid.Empty.
        /// </summary>
        private bool modifierOptionIdSpecified = true;

        private bool menuItemIdSpecified = true;

        /// <summary>
        /// With the flag on, a false DefaultItem is still written, which tells a receiver the value
        /// is false and not absent.
        /// </summary>
        private bool defaultItemSpecified = true;

        /// <summary>
        /// A DisplayOrder of zero is written as zero while this flag stays true.
        /// </summary>
        private bool displayOrderSpecified = true;

        /// <summary>
        /// Clearing this flag omits the nested menu item only; MenuItemId follows its own flag.
        /// </summary>
        private bool menuItemSpecified = true;
        
        #endregion
    }
}
