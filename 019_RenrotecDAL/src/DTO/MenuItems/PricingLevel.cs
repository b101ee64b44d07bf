namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A pricing level.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PricingLevel : XMLSerializationBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the pricing level id.
        /// </summary>
        /// <value>
        /// The pricing level id.
        /// </value>
        [ScriptIgnore]
        [DataMember]
        public virtual Guid PricingLevelId { get; set; }

        /// <summary>
        /// Gets or sets the layer.
        /// </summary>
        /// <value>
        /// The layer.
        /// </value>
        [DataMember]
        public virtual short Layer { get; set; }

        /// <summary>
        /// Boolean indicates if the layer is specified.
        /// </summary>
        /// <value>
        /// True if the layer is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool LayerSpecified { get { return layerSpecified; } set { layerSpecified = value; } }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// Boolean indicates if the name is specified.
        /// </summary>
        /// <value>
        /// True if the name is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool NameSpecified { get { return nameSpecified; } set { nameSpecified = value; } }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [XmlIgnore]
        [ScriptIgnore]
        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Boolean indicates if the description is specified.
        /// </summary>
        /// <value>
        /// True if the description is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool DescriptionSpecified { get { return descriptionSpecified; } set { descriptionSpecified = value; } }

        /// <summary>
        /// Gets the price.
        /// </summary>
        /// <value>
        /// The price.
        /// </value>
        [DataMember]
        public virtual double Price { get; set; }

        /// <summary>
        /// Boolean indicates if the price is specified.
        /// </summary>
        /// <value>
        /// True if the price is specified, false if not.
        /// </value>
        [XmlIgnore]
        public bool PriceSpecified { get { return priceSpecified; } set { priceSpecified = value; } }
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
            // Hash and equality use only PricingLevelId, so Layer, Name and Price play no part in
            // set or dictionary lookups.
            return this.PricingLevelId.GetHashCode();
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
            // A null argument, or one of another type, makes the cast give null and the method
            // return false.
            PricingLevel other = obj as PricingLevel;
            if (other == null)
            {
                return false;
            }
            // Unsaved levels that all hold Guid.Empty count as equal, so a set keeps only one of
            // them.
            return this.PricingLevelId == other.PricingLevelId;
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Layer is a short and is always emitted while this flag is true, so a zero layer is
        /// written as zero.
        /// </summary>
        private bool layerSpecified = true;

        /// <summary>
        /// Name and Description carry XmlIgnore, so these two flags do not reach XmlSerializer
        /// output.
        /// </summary>
        private bool nameSpecified = true;

        private bool descriptionSpecified = true;

        /// <summary>
        /// Price is a double written by default. Clearing this flag is the only way to leave a zero
        /// price out.
        /// </summary>
        private bool priceSpecified = true;
        #endregion
    }
}
