namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A serving option.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServingOption : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the serving option id.
        /// </summary>
        /// <value>
        /// The serving option id.
        /// </value>
        [DataMember]
        public Guid ServingOptionId { get; set; }

        /// <summary>
        /// Gets or sets the order in which the serving option is displayed in the site.
        /// </summary>
        /// <value>
        /// The display order.
        /// </value>
        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Boolean indicates if the display order is specified.
        /// </summary>
        /// <value>
        /// True if the display order is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool DisplayOrderSpecified { get { return displayOrderSpecified; } set { displayOrderSpecified = value; } }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Boolean indicates if the name is specified.
        /// </summary>
        /// <value>
        /// True if the name is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool NameSpecified { get { return nameSpecified; } set { nameSpecified = value; } }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Boolean indicates if the description is specified.
        /// </summary>
        /// <value>
        /// True if the description is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool DescriptionSpecified { get { return descriptionSpecified; } set { descriptionSpecified = value; } }

        /// <summary>
        /// Gets or sets the serving option category.
        /// </summary>
        /// <value>
        /// The serving option category.
        /// </value>
        [DataMember]
        public ServingOptionCategory ServingOptionCategory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the servingOptionCategory is specified.
        /// </summary>
        /// <value>
        /// True if the specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool ServingOptionCategorySpecified { get { return servingOptionCategorySpecified; } set { servingOptionCategorySpecified = value; } }

        /// <summary>
        /// Gets or sets the price to add so that a To Go or all day serving option will have the same price as the Dine-in or default serving option.
        /// </summary>
        /// <value>
        /// The price.
        /// </value>
        [Obsolete]
        [DataMember]
        public float Price { get; set; }

        /// <summary>
        /// Boolean indicates if the price is specified.
        /// </summary>
        /// <value>
        /// True if the price is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool PriceSpecified { get { return false; } set { } }

        /// <summary>
        /// Gets or sets the tax.
        /// </summary>
        /// <value>
        /// The tax.
        /// </value>
        [Obsolete]
        [DataMember]
        public float Tax { get; set; }

        /// <summary>
        /// Boolean indicates if the tax is specified.
        /// </summary>
        /// <value>
        /// True if the tax is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool TaxSpecified { get { return false; } set { } }

        /// <summary>
        /// Gets or sets the increase in price.
        /// </summary>
        /// <value>
        /// The increase in price.
        /// </value>
        [DataMember]
        public float ChangeMenuItemTotalPriceByPct { get; set; }

        /// <summary>
        /// Boolean indicates if the increase in price is specified.
        /// </summary>
        /// <value>
        /// True if the increase in price is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool ChangeMenuItemTotalPriceByPctSpecified { get { return changeMenuItemTotalPriceByPctSpecified; } set { changeMenuItemTotalPriceByPctSpecified = value; } }

        /// <summary>
        /// Gets or sets the estimated number of seconds needed to make the menu item containing this option.
        /// </summary>
        /// <value>
        /// The kitchen timing.
        /// </value>
        [DataMember]
        public int KitchenTiming { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is the default.
        /// </summary>
        /// <value>
        /// true if this instance is the default, false if not.
        /// </value>
        [DataMember]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Boolean indicates if the is default is specified.
        /// </summary>
        /// <value>
        /// True if the is default is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool IsDefaultSpecified
        {
            // The getter returns the stored field as it is, with no change.
            get { return this.isDefaultSpecified; }
            // The setter stores the value it is given. XmlSerializer can set Specified members
            // while reading, so a round trip keeps whether IsDefault is emitted.
            set { this.isDefaultSpecified = value; }
        }

        /// <summary>
        /// Starts false, so IsDefault is left out of XML until the setter is called with true.
        /// </summary>
        private bool isDefaultSpecified;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        /// true if this instance is active, false if not.
        /// </value>
        [DataMember]
        public virtual bool IsActive { get; set; }

        /// <summary>
        /// Boolean indicates if the is active is specified.
        /// </summary>
        /// <value>
        /// True if the is active is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool IsActiveSpecified { get { return isActiveSpecified; } set { isActiveSpecified = value; } }

        /// <summary>
        /// These three members have no DataMember, so a DataContractSerializer skips them.
        /// XmlSerializer still writes them because they are public.
        /// </summary>
        public Nullable<int> ExternalCode { get; set; }

        public Nullable<int> PrepType { get; set; }

        public string PrepDescription { get; set; } 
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
            // Identity is ServingOptionId alone, so two options with the same id but different
            // prices or names are treated as the same option.
            return this.ServingOptionId.GetHashCode();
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
            // A null argument, or one of another type, fails the cast and compares unequal.
            ServingOption other = obj as ServingOption;
            if (other == null)
            {
                return false;
            }
            // Options that still hold Guid.Empty all compare equal to one another.
            return this.ServingOptionId == other.ServingOptionId;
        }
        #endregion

        #region Private Members

        /// <summary>
        /// These flags start true. PriceSpecified and TaxSpecified above always return false and
        /// ignore any set, so Price and Tax never appear in XML.
        /// </summary>
        private bool displayOrderSpecified = true;

        private bool nameSpecified = true;

        private bool descriptionSpecified = true;

        /// <summary>
        /// Clearing this flag omits the nested category object only.
        /// </summary>
        private bool servingOptionCategorySpecified = true;

        /// <summary>
        /// Percentage change is a float, written even when it is 0 unless this flag is cleared.
        /// </summary>
        private bool changeMenuItemTotalPriceByPctSpecified = true;

        /// <summary>
        /// IsActive is written by default, so a false value is sent explicitly.
        /// </summary>
        private bool isActiveSpecified = true;
        #endregion       
    }
}
