namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Renrotec.DAL.DTO.MediaLibrary;

    /// <summary>
    /// Menu item.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItem : XMLSerializationBase
    {
        #region Constructor, Destructor

        /// <summary>
        /// INITIALIZE the MenuItem.
        /// </summary>
        public MenuItem()
        {
            // Taxes starts as an empty list so IsTaxable reads false without a null check.
            // Serializers that skip constructors, such as DataContractSerializer, can leave Taxes
            // null; the getter allows for that.
            this.Taxes = new List<Tax>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the menu item id.
        /// </summary>
        /// <value>
        /// The menu item id.
        /// </value>
        [DataMember]
        public virtual Guid MenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the button label.
        /// </summary>
        /// <value>
        /// The button label.
        /// </value>
        [DataMember]
        public virtual string ButtonLabel { get; set; }

        /// <summary>
        /// Gets or sets the barcode.
        /// </summary>
        /// <value>
        /// The barcode.
        /// </value>
        [DataMember]
        public virtual string Barcode { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>
        /// The start date.
        /// </value>
        [DataMember]
        public virtual DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>
        /// The end date.
        /// </value>
        [DataMember]
        public virtual DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the external code.
        /// </summary>
        /// <value>
        /// The external code.
        /// </value>
        [DataMember]
        public virtual int? ExternalCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is built you own.
        /// </summary>
        /// <value>
        /// true if this instance is built you own, false if not.
        /// </value>
        [DataMember]
        public virtual bool? IsBYO { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        /// true if this instance is active, false if not.
        /// </value>
        [DataMember]
        public virtual bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is taxable.
        /// </summary>
        /// <value>
        /// true if this instance is taxable, false if not.
        /// </value>
        [DataMember]
        public virtual bool IsTaxable
        {
            // IsTaxable is computed from Taxes: true only when the list exists and holds at least
            // one entry. With no tax entries it is false, and with one or more it is true.
            get
            {
                // A null list gives false and an empty one gives false. Any element, whatever its
                // content, gives true.
                return ((this.Taxes != null) && this.Taxes.Any());
            }
            // The setter throws the value away so deserializers that need a settable member can
            // still run. Assigning IsTaxable has no effect; change Taxes instead.
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is prepared.
        /// </summary>
        /// <value>
        /// true if this instance is prepared, false if not.
        /// </value>
        [DataMember]
        public virtual bool IsPrepared { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is refillable.
        /// </summary>
        /// <value>
        /// true if this instance is refillable, false if not.
        /// </value>
        [DataMember]
        public virtual bool? IsRefillable { get; set; }

        /// <summary>
        /// Gets or sets the order in which the menu item is displayed in the site.
        /// </summary>
        /// <value>
        /// The display order.
        /// </value>
        [DataMember]
        public virtual int DisplayOrder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether age verification is required.
        /// </summary>
        /// <value>
        /// true if age verification is required, false if not.
        /// </value>
        [DataMember]
        public virtual bool AgeVerificationRequired { get; set; }

        /// <summary>
        /// Gets or sets the sum of [placement] weights associated with this menu item.
        /// </summary>
        /// <value>
        /// The number of placements.
        /// </value>
        [DataMember]
        public virtual int NumberOfPlacements { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can be saved to a guests favorites.
        /// </summary>
        /// <value>
        /// true if this instance has the ability to be saved to a guests favorites, false if not.
        /// </value>
        [DataMember]
        public virtual bool AllowSaveToFavorite { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has to be printed on the check or not.
        /// </summary>
        /// <value>
        /// true if to print on the check otherwise false.
        /// </value>
        [DataMember]
        public bool PrintOnCheck { get; set; }

        /// <summary>
        /// Gets or sets the background color of the menu item.
        /// </summary>
        /// <value>
        /// The background color.
        /// </value>
        [DataMember]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the count of redemption.
        /// </summary>
        /// <value>
        /// The count of redemption.
        /// </value>
        [DataMember]
        public int RedemptionCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this menu item is to be sold per weight.
        /// </summary>
        /// <value>
        /// <c>true</c> if the menu item is to be sold per weight; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsSoldByWeight { get; set; }

        /// <summary>
        /// Gets or sets the menu item tare weight.
        /// </summary>
        /// <value>
        /// The tare weight.
        /// </value>
        [DataMember]
        public decimal TareWeight { get; set; }

        /// <summary>
        /// Gets or sets the sales category identifier.
        /// </summary>
        /// <value>
        /// The sales category identifier.
        /// </value>
        [DataMember]
        public Guid SalesCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the sales category external code.
        /// </summary>
        /// <value>
        /// The sales category external code.
        /// </value>
        [DataMember]
        public int? SalesCategoryExternalCode { get; set; }


        /// <summary>
        /// Gets or sets the cover count.
        /// </summary>
        /// <value>
        /// The cover count.
        /// </value>
        [DataMember]
        public decimal CoverCount { get; set; }

        /// <summary>
        /// Gets or sets whether this menu item was system generated.
        /// </summary>
        /// <value>
        /// true if the menu item was system generated, false if not.
        /// </value>
        [DataMember]
        public bool IsSystemGenerated { get; set; }

        /// <summary>
        /// Unlike most members here, this one has no Specified flag, so XmlSerializer writes it
        /// whenever it is not null.
        /// </summary>
        [DataMember]
        public string ExternalTaxCodes { get; set; }

        /// <summary>
        /// Gets or sets the media items.
        /// </summary>
        /// <value>
        /// The media items.
        /// </value>
        [DataMember]
        public virtual List<MenuItemMediaItem> MenuItemMediaItems { get; set; }

        /// <summary>
        /// Gets or sets the pricing level junctions.
        /// </summary>
        /// <value>
        ///  the pricing level junctions.
        /// </value>
        [DataMember]
        public virtual List<PricingLevelJunction> PricingLevelJunctions { get; set; }

        /// <summary>
        /// Gets or sets the pricing levels.
        /// </summary>
        /// <value>
        /// The pricing levels.
        /// </value>
        [DataMember]
        public virtual List<PricingLevel> PricingLevels { get; set; }

        /// <summary>
        /// Gets or sets the pricing override junctions.
        /// </summary>
        /// <value>
        ///  the pricing override junctions.
        /// </value>
        [DataMember]
        public virtual List<PricingOverrideJunction> PricingOverrideJunctions { get; set; }
        /// <summary>
        /// Gets or sets the pricing overrides.
        /// </summary>
        /// <value>
        /// The pricing overrides.
        /// </value>
        [DataMember]
        public virtual List<PricingOverride> PricingOverrides { get; set; }

        /// <summary>
        /// Gets or sets the menu item component serving options.
        /// </summary>
        /// <value>
        ///  the menu item component serving options.
        /// </value>
        [DataMember]
        public virtual List<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the menu item components.
        /// </summary>
        /// <value>
        /// The menu item components.
        /// </value>
        [DataMember]
        public virtual List<MenuItemComponent> MenuItemComponents { get; set; }

        /// <summary>
        /// Gets or sets the menu item component rules.
        /// </summary>
        /// <value>
        /// The menu item component rules.
        /// </value>
        [DataMember]
        public virtual List<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; }

        /// <summary>
        /// Gets or sets the components.
        /// </summary>
        /// <value>
        /// The components.
        /// </value>
        [DataMember]
        public virtual List<Component> Components { get; set; }

        /// <summary>
        /// Gets or sets the promo items.
        /// </summary>
        /// <value>
        /// The promo items.
        /// </value>
        [DataMember]
        public virtual List<PromoItem> PromoItems { get; set; }

        /// <summary>
        /// Gets or sets the taxes.
        /// </summary>
        /// <value>
        /// The taxes.
        /// </value>
        [DataMember]
        public virtual List<Tax> Taxes { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [DataMember]
        public virtual MenuItemType Type { get; set; }

        /// <summary>
        /// Gets or sets the menu item type id.
        /// </summary>
        /// <value>
        /// The menu item type id.
        /// </value>
        [DataMember]
        public virtual Guid MenuItemTypeId { get; set; }

        /// <summary>
        /// Gets or sets the site menu item location routes.
        /// </summary>
        /// <value>
        /// The site menu item location routes.
        /// </value>
        [DataMember]
        public virtual List<SiteMenuItemLocationRoute> SiteMenuItemLocationRoutes { get; set; }

        /// <summary>
        /// Gets or sets the type of the prep.
        /// </summary>
        /// <value>
        /// The type of the prep.
        /// </value>
        public Nullable<int> PrepType { get; set; }

        /// <summary>
        /// Gets or sets the prep description.
        /// </summary>
        /// <value>
        /// The prep description.
        /// </value>
        public string PrepDescription { get; set; }

        /// <summary>
        /// Gets or sets the prep category.
        /// </summary>
        /// <value>
        /// The prep category.
        /// </value>
        public MenuItemPrepCategory PrepCategory { get; set; }

        /// <summary>
        /// Price is read-only and always returns zero. It has no DataMember and no setter, so
        /// neither DataContract serialization nor XML deserialization can fill it.
        /// </summary>
        public decimal Price
        {
            // Real prices for the item are held in PricingLevels and PricingOverrides, not here.
            get { return decimal.Zero; }
        }

        #region Public methods

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hash and equality use only MenuItemId, so items that differ in name, price or lists
            // still collide and compare equal.
            return this.MenuItemId.GetHashCode();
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
            // A null argument, or one of another type, gives null from the cast and false from the
            // method.
            MenuItem other = obj as MenuItem;
            if (other == null)
            {
                return false;
            }
            // New items that have not yet been given an id share Guid.Empty and count as equal, so
            // a set or Distinct keeps only one of them.
            return this.MenuItemId == other.MenuItemId;
        }
        #endregion

    }
}
