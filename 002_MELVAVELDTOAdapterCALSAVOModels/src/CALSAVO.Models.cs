/*
 * Defines mutable data-transfer classes whose public auto-properties are marked for data-contract
 * serialization, and which are also flagged Serializable for formatters that work on fields. The
 * classes hold no logic and refer to one another only through Guid properties, so links such as a
 * component's category or a device's printer are resolved by whoever reads the data, not through
 * object references. Nothing here validates values or checks uniqueness, so repeated pairs,
 * unchecked ranges and unmatched identifiers pass through unchanged. No DataMember sets a Name,
 * Order or IsRequired, so property names with their exact spelling and casing form the wire
 * contract, and members are written in ordinal alphabetical order.
 */
namespace MELVAVEL.DTOAdapter.CALSAVOModels {
    using System;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Links one component category to one media item. Because SerializableAttribute is also
    /// applied, field-based formatters store the hidden backing field of each auto-property, so
    /// turning a property into one with an explicit field changes that format even when the
    /// data-contract form stays the same.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ComponentCategoryMediaItems {
        
        /// <summary>
        /// With no Name on the DataMember, the serializer uses the property name as the element
        /// name, so renaming any property in these classes stops data written under the old name
        /// from binding to it.
        /// </summary>
        [DataMember]
        public System.Guid ComponentCategoryMediaItemId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid ComponentCategoryId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid MediaItemId {
            get;
            set;
        }
        
        /// <summary>
        /// A non-nullable Guid cannot be absent in memory; because IsRequired is not set, a missing
        /// element on deserialization simply leaves the property at its default value instead of
        /// raising an error.
        /// </summary>
        [DataMember]
        public System.Guid MediaDisplayTypeId {
            get;
            set;
        }
        
        /// <summary>
        /// A plain int with no range check, so negative or repeated display orders among sibling
        /// rows are carried exactly as given.
        /// </summary>
        [DataMember]
        public int DisplayOrder {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Carries only a tag identifier and its text; no property here ties the tag to a particular
    /// category.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ComponentCategoryTags {
        
        [DataMember]
        public System.Guid ComponentCategoryTagId {
            get;
            set;
        }
        
        /// <summary>
        /// Strings in these classes can be null after deserialization when the element is absent,
        /// and nothing requires non-empty text.
        /// </summary>
        [DataMember]
        public string TagName {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Parallels ComponentCategoryMediaItems for single components, but the display member is named
    /// MediaItemPresentationTypeId rather than MediaDisplayTypeId, so the two classes do not share
    /// a wire shape.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ComponentMediaItems {
        
        [DataMember]
        public System.Guid ComponentMediaItemId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid ComponentId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid MediaItemId {
            get;
            set;
        }
        
        /// <summary>
        /// Members are written in ordinal order when no Order is given, giving ComponentId,
        /// ComponentMediaItemId, DisplayOrder, MediaItemId, MediaItemPresentationTypeId;
        /// DisplayOrder therefore precedes MediaItemId on the wire even though it is declared after
        /// it.
        /// </summary>
        [DataMember]
        public int DisplayOrder {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid MediaItemPresentationTypeId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Describes one component and points to its category through ComponentCategoryId; the media
    /// item, prep time and location route classes refer back to it through their own ComponentId.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Components {
        
        [DataMember]
        public System.Guid ComponentId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        [DataMember]
        public string Description {
            get;
            set;
        }
        
        [DataMember]
        public int DisplayOrder {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid ComponentCategoryId {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable so that no code is distinct from a code of zero; a null is carried as nil
        /// rather than replaced by a placeholder.
        /// </summary>
        [DataMember]
        public System.Nullable<int> ExternalCode {
            get;
            set;
        }
        
        [DataMember]
        public string PrepDescription {
            get;
            set;
        }
        
        /// <summary>
        /// Held as a raw nullable int rather than an enum, so any integer round-trips and this
        /// class fixes no meaning for the values.
        /// </summary>
        [DataMember]
        public System.Nullable<int> PrepType {
            get;
            set;
        }
        
        [DataMember]
        public bool IsActive {
            get;
            set;
        }
        
        [DataMember]
        public int KitchenDisplayOrder {
            get;
            set;
        }
        
        /// <summary>
        /// Declared decimal rather than int, so a fractional count such as 0.5 is representable and
        /// is serialized in decimal form without binary rounding.
        /// </summary>
        [DataMember]
        public decimal CoverCount {
            get;
            set;
        }
        
        /// <summary>
        /// A raw int like PrepType but not nullable, so an absent element leaves zero.
        /// </summary>
        [DataMember]
        public int PrintOption {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Keyed by its own Id while also carrying site, component and prep category Guids; nothing
    /// here stops two rows from sharing the same site, component and category triple.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ComponentSitePrepCategoryPrepTimes {
        
        [DataMember]
        public System.Guid ComponentSitePrepCategoryPrepTimeId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid SiteId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid ComponentId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid PrepCategoryId {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable, so a row can exist with no time set; the class states no unit for the integer.
        /// </summary>
        [DataMember]
        public System.Nullable<int> KitchenPrepTime {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Ties a component at a site to a location; IsActive is a plain flag beside the key Guids, so
    /// an inactive route is still a complete record.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ComponentSiteLocationRoutes {
        
        [DataMember]
        public System.Guid ComponentSiteLocationRouteId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid SiteId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid ComponentId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid LocationId {
            get;
            set;
        }
        
        [DataMember]
        public bool IsActive {
            get;
            set;
        }
    }
    
    /// <summary>
    /// One translated Name and description for a category in one account language, selected by the
    /// AccountLanguageId and ConvenienceCenterCategoryId pair.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ConvenienceCenterCategoryLocalizations {
        
        [DataMember]
        public System.Guid ConvenienceCenterCategoryLocalizationId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid AccountLanguageId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid ConvenienceCenterCategoryId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        /// <summary>
        /// The lowercase name is written as is; under ordinal ordering lowercase letters sort after
        /// uppercase, so the member order is AccountLanguageId, ConvenienceCenterCategoryId,
        /// ConvenienceCenterCategoryLocalizationId, Name, description, putting description last.
        /// </summary>
        [DataMember]
        public string description {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Stores a ComPort number and an IpAddress independently beside a raw DisplayType int; nothing
    /// in the class decides which connection setting applies.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CustomerDisplays {
        
        [DataMember]
        public System.Guid CustomerDisplayId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        [DataMember]
        public int ComPort {
            get;
            set;
        }
        
        [DataMember]
        public bool Disabled {
            get;
            set;
        }
        
        [DataMember]
        public string IpAddress {
            get;
            set;
        }
        
        [DataMember]
        public int DisplayType {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable, so a display can be defined without a device; Devices also points here through
        /// its own nullable CustomerDisplayId, and nothing keeps the two links consistent.
        /// </summary>
        [DataMember]
        public System.Nullable<System.Guid> DeviceId {
            get;
            set;
        }
        
        [DataMember]
        public bool IsAllowPayment {
            get;
            set;
        }
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class DayParts {
        
        [DataMember]
        public System.Guid DayPartId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        [DataMember]
        public string Description {
            get;
            set;
        }
        
        /// <summary>
        /// StartTime and EndTime are full DateTime values carried beside the separate nullable
        /// StartDate and EndDate; nothing checks their order, and the serializer round-trips each
        /// value's DateTimeKind, so local and UTC values do not compare alike.
        /// </summary>
        [DataMember]
        public System.DateTime StartTime {
            get;
            set;
        }
        
        [DataMember]
        public System.DateTime EndTime {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.DateTime> StartDate {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.DateTime> EndDate {
            get;
            set;
        }
        
        /// <summary>
        /// Stored as a short with no range check, so any 16-bit value is carried.
        /// </summary>
        [DataMember]
        public short DOW {
            get;
            set;
        }
        
        /// <summary>
        /// An unchecked int; several day parts may share the same layer number.
        /// </summary>
        [DataMember]
        public int DayPartLayerNumber {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Maps a device to an alternate location within an area; because IsDefault is stored on each
    /// row, a device may end up with no default or with several, and DisplayOrder is likewise
    /// unchecked.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class DeviceAlternateLocations {
        
        [DataMember]
        public System.Guid DeviceAlternateLocationId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid DeviceId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid LocationId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid AreaId {
            get;
            set;
        }
        
        [DataMember]
        public bool IsDefault {
            get;
            set;
        }
        
        [DataMember]
        public int DisplayOrder {
            get;
            set;
        }
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class DeviceConfigurations {
        
        [DataMember]
        public System.Guid DeviceConfigurationId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        [DataMember]
        public string Description {
            get;
            set;
        }
        
        [DataMember]
        public string Manufacture {
            get;
            set;
        }
        
        [DataMember]
        public string Model {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable, so gesture support can be true, false or unset, whereas PreAuthRequired and
        /// AutoAttach below become false when their elements are absent.
        /// </summary>
        [DataMember]
        public System.Nullable<bool> MultiGestureSupport {
            get;
            set;
        }
        
        /// <summary>
        /// Screen dimensions are plain ints with no unit or range enforced.
        /// </summary>
        [DataMember]
        public int ScreenWidth {
            get;
            set;
        }
        
        [DataMember]
        public int ScreenHeight {
            get;
            set;
        }
        
        [DataMember]
        public bool PreAuthRequired {
            get;
            set;
        }
        
        [DataMember]
        public bool AutoAttach {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Links one device to one event type; the doubled words in these member names are the exact
    /// element names and must be kept as written for existing data to bind.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class DeviceEventTypes {
        
        [DataMember]
        public System.Guid DeviceEventTypeId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid EventTypeEventTypeId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid DeviceDeviceId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Associates a device with a location; unlike DeviceAlternateLocations it carries no area,
    /// default flag or display order.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class DeviceLocations {
        
        [DataMember]
        public System.Guid DeviceLocationId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid DeviceId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid LocationId {
            get;
            set;
        }
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class DeviceNics {
        
        [DataMember]
        public System.Guid DeviceNicId {
            get;
            set;
        }
        
        [DataMember]
        public string MacAddress {
            get;
            set;
        }
        
        /// <summary>
        /// The element name is exactly IpAdress, unlike CustomerDisplays.IpAddress, so mapping
        /// between the two classes must name each member as written.
        /// </summary>
        [DataMember]
        public string IpAdress {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable, giving true, false or unknown, whereas Devices.Disabled is a plain bool that
        /// reads as false when absent.
        /// </summary>
        [DataMember]
        public System.Nullable<bool> Assigned {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<bool> Disabled {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid DeviceId {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable, so a network card with no recorded check-in is distinct from one with a
        /// recorded time.
        /// </summary>
        [DataMember]
        public System.Nullable<System.DateTime> LastCheckIn {
            get;
            set;
        }
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Drawers {
        
        [DataMember]
        public System.Guid DrawerId {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable, so a drawer can exist with no printer linked; DrawerNumber has no uniqueness
        /// or range check.
        /// </summary>
        [DataMember]
        public System.Nullable<System.Guid> PrinterId {
            get;
            set;
        }
        
        [DataMember]
        public string DrawerName {
            get;
            set;
        }
        
        [DataMember]
        public int DrawerNumber {
            get;
            set;
        }
        
        [DataMember]
        public bool IsActive {
            get;
            set;
        }
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Devices {
        
        /// <summary>
        /// Holds two required Guids for device and application configuration and a nullable Guid
        /// for each optional attached device; a null leaves that attachment unlinked.
        /// </summary>
        [DataMember]
        public System.Guid DeviceId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        [DataMember]
        public string Description {
            get;
            set;
        }
        
        [DataMember]
        public bool Disabled {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid DeviceConfigurationId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid ApplicationConfigurationId {
            get;
            set;
        }
        
        /// <summary>
        /// The uppercase ID suffix is part of the element name and differs from the Id casing used
        /// elsewhere.
        /// </summary>
        [DataMember]
        public System.Nullable<System.Guid> ListenerTypeID {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.Guid> PrinterId {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.Guid> RegistrationId {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.Guid> ScaleId {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.Guid> ScannerId {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.Guid> CoinDispenserId {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.Guid> PaymentDeviceId {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<System.Guid> CustomerDisplayId {
            get;
            set;
        }
        
        [DataMember]
        public bool EnableDrawerAssignment {
            get;
            set;
        }
    }
    
    /// <summary>
    /// The root element takes the class name EntityTypes while the string member is EntityType, and
    /// both names are fixed by the contract.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class EntityTypes {
        
        [DataMember]
        public System.Guid EntityTypeId {
            get;
            set;
        }
        
        [DataMember]
        public string EntityType {
            get;
            set;
        }
    }
    
    /// <summary>
    /// A lookup row holding only an identifier and its text.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ExpediteReasons {
        
        [DataMember]
        public System.Guid ExpediteReasonId {
            get;
            set;
        }
        
        [DataMember]
        public string Description {
            get;
            set;
        }
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Gratuities {
        
        [DataMember]
        public System.Guid GratuityId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        /// <summary>
        /// Amount is a decimal held beside IsPercentage and IsBasedOnNetSales; the class links them
        /// by no logic, so how the amount is applied depends entirely on how those flags are read.
        /// </summary>
        [DataMember]
        public decimal Amount {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<int> ExternalCode {
            get;
            set;
        }
        
        [DataMember]
        public bool IsActive {
            get;
            set;
        }
        
        [DataMember]
        public bool IsPercentage {
            get;
            set;
        }
        
        [DataMember]
        public bool AllowUserDefinableAmount {
            get;
            set;
        }
        
        [DataMember]
        public bool ApplyAutomatically {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable, so no threshold is distinct from a threshold of zero.
        /// </summary>
        [DataMember]
        public System.Nullable<int> NumberInPartyThreshold {
            get;
            set;
        }
        
        [DataMember]
        public bool IsBasedOnNetSales {
            get;
            set;
        }
    }
    
    /// <summary>
    /// One translated gratuity name per account language, matching the shape of
    /// ConvenienceCenterCategoryLocalizations without a description.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GratuityLocalizations {
        
        [DataMember]
        public System.Guid GratuityLocalizationId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid AccountLanguageId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid GratuityId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Carries only the gratuity and tax Guids with no identifier of its own, so within this class
    /// the pair is the only way to tell rows apart.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GratuityTaxes {
        
        [DataMember]
        public System.Guid GratuityId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid TaxId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// InterfaceDimensions, InterfaceMargins and InterfaceMediaItems share Name, Description and a
    /// nullable EnumValue, each adding one payload: an int dimension, an int margin or a media item
    /// Guid.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class InterfaceDimensions {
        
        [DataMember]
        public System.Guid InterfaceDimensionId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        [DataMember]
        public string Description {
            get;
            set;
        }
        
        /// <summary>
        /// Nullable, so a row may have no enum mapping at all; the class does not define what the
        /// integers correspond to.
        /// </summary>
        [DataMember]
        public System.Nullable<int> EnumValue {
            get;
            set;
        }
        
        [DataMember]
        public int Dimension {
            get;
            set;
        }
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class InterfaceMargins {
        
        [DataMember]
        public System.Guid InterfaceMarginId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        [DataMember]
        public string Description {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<int> EnumValue {
            get;
            set;
        }
        
        [DataMember]
        public int Margin {
            get;
            set;
        }
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class InterfaceMediaItems {
        
        [DataMember]
        public System.Guid InterfaceMediaItemId {
            get;
            set;
        }
        
        [DataMember]
        public string Name {
            get;
            set;
        }
        
        [DataMember]
        public string Description {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<int> EnumValue {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid MediaItemId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Carries an ExternalCode nullable int alongside a string ExternalCode2, so the two codes can
    /// hold values of different forms.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ItemReportingCategory {
        
        [DataMember]
        public System.Guid ItemReportingCategoryId {
            get;
            set;
        }
        
        /// <summary>
        /// Lowercase name sorts after every uppercase member under ordinal ordering, giving
        /// AccountId, ExternalCode, ExternalCode2, ItemReportingCategoryId, name; ExternalCode
        /// precedes ExternalCode2 because it is a prefix of it.
        /// </summary>
        [DataMember]
        public string name {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid AccountId {
            get;
            set;
        }
        
        [DataMember]
        public System.Nullable<int> ExternalCode {
            get;
            set;
        }
        
        [DataMember]
        public string ExternalCode2 {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Links a reporting category to a menu item with its own row Id; the singular class name is
    /// also the root element name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ItemReportingCategoryMenuItem {
        
        [DataMember]
        public System.Guid ItemReportingCategoryMenuItemId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid ItemReportingCategoryId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid MenuItemId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Like GratuityTaxes, only the job and adjustment reason pair identifies a row.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class JobAdjustmentReasons {
        
        [DataMember]
        public System.Guid JobId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid AdjustmentReasonId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Grants a job access to an area through a row with its own Id; repeated job and area pairs
    /// are not prevented here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class JobAreasAccesses {
        
        [DataMember]
        public System.Guid JobAreasAccessId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid JobId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid AreaId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Holds only the job and site pair, with no setting values of its own; the presence of a row
    /// is the only information carried.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class JobManageBreakSiteSettings {
        
        [DataMember]
        public System.Guid JobId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid SiteId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Links a job to a payment option with its own row Id; nothing here checks that either Guid
    /// matches an existing record.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class JobPaymentOptions {
        
        [DataMember]
        public System.Guid JobPaymentOptionId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid JobId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid PaymentOptionId {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Grants one permission to one job; as with the other job link classes, the same pair may
    /// appear more than once.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class JobPermissions {
        
        [DataMember]
        public System.Guid JobPermissionId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid JobId {
            get;
            set;
        }
        
        [DataMember]
        public System.Guid PermissionId {
            get;
            set;
        }
    }
}
