/*
 * Root contract for the whole menu-definition feed, with one member per kind of definition, each a
 * wrapper object, a bare array or an array of key-value pairs. Catalogue sections such as
 * components, categories, locations, menu items, menus, payment options and serving options use
 * SemiCompressed shapes, while areas, day parts, combos, qualifiers, pricing and rules use the
 * full types, so the property type here decides which shape each section travels in.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System.Collections.Generic;

    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class DataDefinitions
    {
        [System.Runtime.Serialization.DataMember]
        public AdjustmentReasons AdjustmentReasons { get; set; }
        
        [System.Runtime.Serialization.DataMember]
        public AreaDayPartMenus AreaDayPartMenus { get; set; }
        
        [System.Runtime.Serialization.DataMember]
        public Areas Areas { get; set; }

        /// <summary>
        /// Combos and Qualifiers are bare arrays with no wrapper object, so they nest one level
        /// less than wrapped sections such as Areas.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Combo[] Combos { get; set; }
        
        [System.Runtime.Serialization.DataMember]
        public ComponentCategoriesSemiCompressed ComponentCategories { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ComponentsSemiCompressed Components { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DayParts DayParts { get; set; }

        [System.Runtime.Serialization.DataMember]
        public LocationsSemiCompressed Locations { get; set; }

        [System.Runtime.Serialization.DataMember]
        public MenuItemCategoriesSemiCompressed MenuItemCategories { get; set; }

        [System.Runtime.Serialization.DataMember]
        public MenuItemsSemiCompressed MenuItems { get; set; }

        [System.Runtime.Serialization.DataMember]
        public MenusSemiCompressed Menus { get; set; }

        /// <summary>
        /// Name-to-number pairs serialized through KeyValuePair's Key and Value; unlike a
        /// dictionary, an array keeps the order sent and allows duplicate keys.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public KeyValuePair<string, int>[] OrderTypes { get; set; }

        [System.Runtime.Serialization.DataMember]
        public PaymentOptionSemiCompressed[] PaymentOptions { get; set; }

        [System.Runtime.Serialization.DataMember]
        public PaymentOptionType[] PaymentOptionTypes { get; set; }

        [System.Runtime.Serialization.DataMember]
        public KeyValuePair<string, int>[] PaymentTypes { get; set; }

        /// <summary>
        /// Full PricingLevels and PricingOverrides at the top level, while each component inside
        /// Components carries the Compressed pricing forms.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public PricingLevels PricingLevels { get; set; }

        [System.Runtime.Serialization.DataMember]
        public PricingOverrides PricingOverrides { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Qualifier[] Qualifiers { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Rules Rules { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ServingOptionCategoriesSemiCompressed ServingOptionCategories { get; set; }
        
        [System.Runtime.Serialization.DataMember]
        public ServingOptionsSemiCompressed ServingOptions { get; set; }
    }
}
