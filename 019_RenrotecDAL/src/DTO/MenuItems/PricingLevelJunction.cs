namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A pricing level junction.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PricingLevelJunction : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the pricing level junction id.
        /// </summary>
        /// <value>
        /// The pricing level junction id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        public Guid PricingLevelJunctionId { get; set; }

        /// <summary>
        /// Gets or sets the menu item component id.
        /// </summary>
        /// <value>
        /// The menu item component id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        public Guid MenuItemComponentId { get; set; }

        /// <summary>
        /// Boolean indicates if the menu item component id is specified.
        /// </summary>
        /// <value>
        /// True if the menu item component id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuItemComponentIdSpecified { get { return menuItemComponentIdSpecified; } set { menuItemComponentIdSpecified = value; } }

        /// <summary>
        /// Gets or sets the menu item component serving option id.
        /// </summary>
        /// <value>
        /// The menu item component serving option id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        public Guid MenuItemComponentServingOptionId { get; set; }

        /// <summary>
        /// Boolean indicates if the menu item component serving option id is specified.
        /// </summary>
        /// <value>
        /// True if the menu item component serving option id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuItemComponentServingOptionIdSpecified { get { return menuItemComponentServingOptionIdSpecified; } set { menuItemComponentServingOptionIdSpecified = value; } }

        /// <summary>
        /// Gets or sets the menu item id.
        /// </summary>
        /// <value>
        /// The menu item id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        public Guid MenuItemId { get; set; }

        /// <summary>
        /// Boolean indicates if the menu item id is specified.
        /// </summary>
        /// <value>
        /// True if the menu item id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuItemIdSpecified { get { return menuItemIdSpecified; } set { menuItemIdSpecified = value; } }

        /// <summary>
        /// Gets or sets the menu id.
        /// </summary>
        /// <value>
        /// The menu id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        public Guid MenuId { get; set; }

        /// <summary>
        /// Boolean indicates if the menu id is specified.
        /// </summary>
        /// <value>
        /// True if the menu id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool MenuIdSpecified { get { return menuIdSpecified; } set { menuIdSpecified = value; } }

        /// <summary>
        /// Gets or sets the pricing level id.
        /// </summary>
        /// <value>
        /// The pricing level id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        public Guid PricingLevelId { get; set; }

        /// <summary>
        /// Boolean indicates if the pricing level id is specified.
        /// </summary>
        /// <value>
        /// True if the pricing level id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool PricingLevelIdSpecified { get { return pricingLevelIdSpecified; } set { pricingLevelIdSpecified = value; } }

        /// <summary>
        /// Gets or sets the component id.
        /// </summary>
        /// <value>
        /// The component id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        public Guid ComponentId { get; set; }

        /// <summary>
        /// Boolean indicates if the component id is specified.
        /// </summary>
        /// <value>
        /// True if the component id is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool ComponentIdSpecified { get { return componentIdSpecified; } set { componentIdSpecified = value; } }

        /// <summary>
        /// Gets or sets the pricing level.
        /// </summary>
        /// <value>
        /// The pricing level.
        /// </value>
        [DataMember]
        public PricingLevel PricingLevel { get; set; }

        /// <summary>
        /// Gets or sets the pricing level specified.
        /// </summary>
        /// <value>
        /// The pricing level specified.
        /// </value>
        [XmlIgnore]
        public bool PricingLevelSpecified { get { return pricingLevelSpecified; } set { pricingLevelSpecified = value; } }
        #endregion

        #region Private members

        /// <summary>
        /// Every id in this class is XML-ignored, so these id flags have no effect on
        /// XmlSerializer. Only the nested PricingLevel, guarded by the last flag, is written.
        /// </summary>
        private bool menuItemComponentIdSpecified = true;

        /// <summary>
        /// Starts true here, while the matching flag on MenuItemComponentServingOption starts
        /// false.
        /// </summary>
        private bool menuItemComponentServingOptionIdSpecified = true;

        private bool menuItemIdSpecified = true;

        private bool menuIdSpecified = true;

        /// <summary>
        /// The junction keeps PricingLevelId and PricingLevel side by side. Nothing here keeps them
        /// in step, so a caller that changes one must set the other.
        /// </summary>
        private bool pricingLevelIdSpecified = true;

        private bool componentIdSpecified = true;

        /// <summary>
        /// Clearing this flag is the only way to keep the nested pricing level out of the XML form
        /// of a junction.
        /// </summary>
        private bool pricingLevelSpecified = true;
        #endregion
    }
}
