/*
 * Describes one menu item as a data contract: identity and type ids, display text and colour,
 * ordering, many behaviour flags, a refill price and a tare weight. It also carries nested
 * components, serving options, media and pricing, plus several lists of related ids. Every member
 * is a DataMember with no Name or Order, so renaming a property changes the serialized form.
 * Value-type members such as bool, int and decimal cannot signal absence and read as their default
 * when missing from the input, whereas ExternalCode and TareWeight are nullable.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItem {
        
        [DataMemberAttribute()]
        public System.Guid MenuItemId {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool AgeVerificationRequired {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool AllowSaveToFavorite {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool AllowTakeAway {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string BackgroundColor {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Barcode {
            get;
            set;
        }

        [DataMemberAttribute()]
        public System.Guid CourseId {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Description {
            get;
            set;
        }

        [DataMemberAttribute()]
        public int DisplayOrder {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool EnableSeatNumber {
            get;
            set;
        }

        [DataMemberAttribute()]
        public Nullable<int> ExternalCode {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool HideItemCustomizationOnAdd {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsActive {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsBYO {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsFeatured {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsPrepared {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsRefillable {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsSoldByWeight {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsTaxable {
            get;
            set;
        }

        [DataMemberAttribute()]
        public System.Guid MenuItemTypeId {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Name {
            get;
            set;
        }

        [DataMemberAttribute()]
        public int NumberOfPlacements {
            get;
            set;
        }

        /// <summary>
        /// Decimal, so a price such as 1.10 is kept exactly, unlike the float TareWeight.
        /// </summary>
        [DataMemberAttribute()]
        public decimal RefillPrice {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool RequiresStaffToOrder {
            get;
            set;
        }

        /// <summary>
        /// Nullable float: null means no tare weight was given, which is distinct from an explicit
        /// 0.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<float> TareWeight {
            get;
            set;
        }

        /// <summary>
        /// A plain int with no enum attached here, so this class does not define what each value
        /// means.
        /// </summary>
        [DataMemberAttribute()]
        public int Type {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool UseAutoWalkthrough {
            get;
            set;
        }

        /// <summary>
        /// AdjustmentExclusions, ComboQualifierIds, RelatedMenuItems and TriggerPromoIds hold only
        /// Guid ids, not the records they refer to, and each array is null when unset.
        /// </summary>
        [DataMemberAttribute()]
        public System.Guid[] AdjustmentExclusions {
            get;
            set;
        }

        [DataMemberAttribute()]
        public System.Guid[] ComboQualifierIds {
            get;
            set;
        }

        /// <summary>
        /// A nested Components wrapper, the same type DataDefinition holds at top level, so a menu
        /// item can carry its own component list.
        /// </summary>
        [DataMemberAttribute()]
        public Components Components {
            get;
            set;
        }

        /// <summary>
        /// A bare array of MenuItemComponentServingOption rather than the
        /// MenuItemComponentServingOptions wrapper, so it serializes as one level of elements
        /// instead of a wrapper that contains an array.
        /// </summary>
        [DataMemberAttribute()]
        public MenuItemComponentServingOption[] MenuItemComponentServingOptions {
            get;
            set;
        }

        [DataMemberAttribute()]
        public MenuItemMediaItems MenuItemMediaItems {
            get;
            set;
        }

        /// <summary>
        /// PricingOverrides and PricingLevels use the wrapper classes, so their items sit one level
        /// deeper than the items in MenuItemComponentServingOptions.
        /// </summary>
        [DataMemberAttribute()]
        public PricingOverrides PricingOverrides {
            get;
            set;
        }

        [DataMemberAttribute()]
        public PricingLevels PricingLevels {
            get;
            set;
        }

        [DataMemberAttribute()]
        public System.Guid[] RelatedMenuItems {
            get;
            set;
        }


        [DataMemberAttribute()]
        public System.Guid[] TriggerPromoIds {
            get;
            set;
        }
    }
}
