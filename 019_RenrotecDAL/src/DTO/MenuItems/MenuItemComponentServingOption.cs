namespace Renrotec.DAL.DTO.MenuItems
{

    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A menu item component serving option.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemComponentServingOption : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the menu item component serving option id.
        /// </summary>
        /// <value>
        /// The menu item component serving option id.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        [DataMember]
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
        /// Boolean indicates if this option is the default
        /// </summary>
        /// <value>
        /// True if the option is the default, false if not
        /// </value>
        [DataMember]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Navigation property for the <see cref="PricingLevels"/>
        /// </summary>
        /// <value>
        ///  the pricing level junction.
        /// </value>
        [DataMember]
        public virtual List<PricingLevelJunction> PricingLevelJunctions { get; set; }

        /// <summary>
        ///  the pricing level junction specified.
        /// </summary>
        /// <returns>
        ///  if the   is specified, false if not.
        /// </returns>
        [XmlIgnore]
        public bool PricingLevelJunctionsSpecified { get { return pricingLevelJunctionsSpecified; } set { pricingLevelJunctionsSpecified = value; } }

        /// <summary>
        /// Navigation property for the <see cref="PricingOverrides"/>
        /// </summary>
        /// <value>
        ///  the pricing override junction.
        /// </value>
        [DataMember]
        public virtual List<PricingOverrideJunction> PricingOverrideJunctions { get; set; }

        /// <summary>
        ///  the pricing override junction specified.
        /// </summary>
        /// <returns>
        ///  if the   is specified, false if not.
        /// </returns>
        [XmlIgnore]
        public bool PricingOverrideJunctionsSpecified { get { return pricingOverrideJunctionsSpecified; } set { pricingOverrideJunctionsSpecified = value; } }

        /// <summary>
        ///  the serving option.
        /// </summary>
        /// <value>
        ///  the serving option.
        /// </value>
        [DataMember]
        public ServingOption ServingOption { get; set; }

        /// <summary>
        ///  the serving option specified.
        /// </summary>
        /// <returns>
        ///  if the   is specified, false if not.
        /// </returns>
        [XmlIgnore]
        public bool ServingOptionSpecified { get { return servingOptionSpecified; } set { servingOptionSpecified = value; } }
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hash and equality use only the id, so two instances with the same id collide and
            // compare equal whatever their other values. Changing the id while the object sits in
            // a hash set or dictionary key leaves it unfindable there.
            return this.MenuItemComponentServingOptionId.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any object that is not this type, and also null, fails the cast and gives null here,
            // so it compares unequal.
            MenuItemComponentServingOption other = obj as MenuItemComponentServingOption;
            if (other == null)
            {
                return false;
            }
            // Two instances that both still hold Guid.Empty compare equal, so unsaved objects that
            // were never given an id collapse into one inside a set.
            return this.MenuItemComponentServingOptionId == other.MenuItemComponentServingOptionId;
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Unlike the flags below, this one starts false. Its id also carries XmlIgnore, so the
        /// flag only matters to code that reads it directly.
        /// </summary>
        private bool menuItemComponentServingOptionIdSpecified;

        /// <summary>
        /// Starts true, so the junction list is written out unless a caller clears the flag. A null
        /// list is still omitted by XmlSerializer.
        /// </summary>
        private bool pricingLevelJunctionsSpecified = true;

        private bool pricingOverrideJunctionsSpecified = true;

        /// <summary>
        /// Starts true like the others, so the nested serving option goes into XML by default.
        /// </summary>
        private bool servingOptionSpecified = true;

        #endregion
    }
}
