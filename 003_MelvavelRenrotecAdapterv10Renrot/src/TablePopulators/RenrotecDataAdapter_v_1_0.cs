/*
 * Each populator here pairs a destination table definition with a parameterized source query that
 * selects rows for one site, and in some cases one account, via @siteId and @accountId. Every
 * subclass of TablePopulator overrides three properties: DestinationTableName, CREATE_SQL with the
 * destination DDL, and SELECT_SQL with the source query. Every FOREIGN KEY clause in a CREATE_SQL
 * has a DependsOn attribute naming the populator of the referenced table. A few DependsOn entries
 * have no matching constraint. In every populator, the SELECT column list follows the CREATE
 * column order one for one, so adding or moving a column means editing both strings in step.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// These four dependencies match the four FOREIGN KEY clauses in the PromoItems DDL: menu
    /// items, menu item categories, display event types and promo types.
    /// </summary>
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(MenuItemCategoryPopulator))]
    [DependsOn(typeof(PromoDisplayEventTypePopulator))]
    [DependsOn(typeof(PromoTypePopulator))]
    class PromoItemPopulator : TablePopulator
    {
        /// <summary>
        /// This name must equal the table created in CREATE_SQL and the name other populators use
        /// in their REFERENCES clauses, so renaming a table touches all three places.
        /// </summary>
        protected override string DestinationTableName
        {
            get
            {
                return "PromoItems";
            }
        }

        /// <summary>
        /// MenuItemId and MenuItemCategoryId are nullable, so the schema lets a promo point at a
        /// menu item, a category or neither. GeneralPromoText states no NULL or NOT NULL, so its
        /// nullability follows the server's default.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PromoItems] (
  [PromoItemId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [StartDate] datetime NOT NULL
, [EndDate] datetime NOT NULL
, [StartTime] datetime NOT NULL
, [EndTime] datetime NOT NULL
, [PromoTypeId] uniqueidentifier NOT NULL
, [PromoDisplayEventTypeId] uniqueidentifier NOT NULL
, [DelaySeconds] int NOT NULL
, [MenuItemId] uniqueidentifier NULL
, [MenuItemCategoryId] uniqueidentifier NULL
, [ExternalUrl] ntext NULL
, [GeneralPromoText] nvarchar(1000)
, CONSTRAINT [PK_PromoItems] PRIMARY KEY ([PromoItemId])
, CONSTRAINT [FK_PromoItems_MenuItemCategories] FOREIGN KEY ([MenuItemCategoryId]) REFERENCES [MenuItemCategories]([MenuItemCategoryId])
, CONSTRAINT [FK_PromoItems_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_PromoItems_PromoDisplayEventTypes] FOREIGN KEY ([PromoDisplayEventTypeId]) REFERENCES [PromoDisplayEventTypes]([PromoDisplayEventTypeId])
, CONSTRAINT [FK_PromoItems_PromoTypes] FOREIGN KEY ([PromoTypeId]) REFERENCES [PromoTypes]([PromoTypeId])
)";
            }
        }

        /// <summary>
        /// Promos are scoped to the site through viewSiteMenuItems on MenuItemId. A promo whose
        /// MenuItemId is NULL matches no view row in the inner join, so it is not selected, even
        /// though the destination column allows NULL. For example, this applies to a promo tied
        /// only to a category.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    pi.PromoItemId,
    pi.Name,
    pi.Description,
    pi.StartDate,
    pi.EndDate,
    pi.StartTime,
    pi.EndTime, 
    pi.PromoTypeId,
    pi.PromoDisplayEventTypeId,
    pi.DelaySeconds,
    pi.MenuItemId,
    pi.MenuItemCategoryId,
    pi.ExternalUrl,
    pi.GeneralPromoText
FROM PromoItems pi
    INNER JOIN viewSiteMenuItems
        ON pi.MenuItemId = viewSiteMenuItems.MenuItemId
WHERE viewSiteMenuItems.SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// This is a lookup with no foreign keys of its own. PromoItemPopulator lists it as a
    /// dependency because PromoItems.PromoDisplayEventTypeId references it.
    /// </summary>
    class PromoDisplayEventTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "PromoDisplayEventTypes";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PromoDisplayEventTypes] (
  [PromoDisplayEventTypeId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [EnumName] ntext NOT NULL
, [EnumValue] int NOT NULL
, CONSTRAINT [PK_PromoDisplayEventTypes] PRIMARY KEY ([PromoDisplayEventTypeId])
)";
            }
        }

        /// <summary>
        /// There is no WHERE clause, so every source row is selected whatever the site or account.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    PromoDisplayEventTypeId,
    Name,
    Description,
    EnumName,
    EnumValue
FROM PromoDisplayEventTypes";
            }
        }
    }

    /// <summary>
    /// It has the same shape as PromoDisplayEventTypes: Name, Description, EnumName and EnumValue
    /// keyed by a GUID. PromoItems.PromoTypeId references it.
    /// </summary>
    class PromoTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "PromoTypes";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PromoTypes] (
  [PromoTypeId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [EnumName] ntext NOT NULL
, [EnumValue] int NOT NULL
, CONSTRAINT [PK_PromoTypes] PRIMARY KEY ([PromoTypeId])
)";
            }
        }

        /// <summary>
        /// The query is unfiltered, like the other lookup queries in this namespace.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    PromoTypeId,
    Name,
    Description,
    EnumName,
    EnumValue
FROM PromoTypes";
            }
        }
    }

    /// <summary>
    /// This is a join table between Locations and OrderTypes, and both referenced populators are
    /// listed to match its two foreign keys.
    /// </summary>
    [DependsOn(typeof(LocationPopulator))]
    [DependsOn(typeof(OrderTypePopulator))]
    class LocationOrderTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "LocationOrderTypes";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [LocationOrderTypes] (
  [LocationOrderTypeId] uniqueidentifier NOT NULL
, [LocationId] uniqueidentifier NOT NULL
, [OrderTypeId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_LocationOrderTypes] PRIMARY KEY ([LocationOrderTypeId])
, CONSTRAINT [FK_LocationOrderTypes_Locations] FOREIGN KEY ([LocationId]) REFERENCES [Locations]([LocationId])
, CONSTRAINT [FK_LocationOrderTypes_OrderTypes] FOREIGN KEY ([OrderTypeId]) REFERENCES [OrderTypes]([OrderTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    LocationOrderTypes.LocationOrderTypeId,
LocationOrderTypes.LocationId,
LocationOrderTypes.OrderTypeId
FROM Areas
    INNER JOIN Locations
        ON Areas.AreaId = Locations.AreaId
    INNER JOIN LocationOrderTypes
        ON Locations.LocationId = LocationOrderTypes.LocationId
    INNER JOIN AreaSites
        ON AreaSites.AreaId = Areas.AreaId
WHERE Areas.AccountId = @accountId
    AND AreaSites.SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// This links locations to printers with an optional PreferenceOrder, and it depends on both
    /// populators to match its two foreign keys.
    /// </summary>
    [DependsOn(typeof(LocationPopulator))]
    [DependsOn(typeof(PrinterPopulator))]
    class LocationPrinterPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "LocationPrinters";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [LocationPrinters] (
  [LocationPrinterId] uniqueidentifier NOT NULL
, [LocationId] uniqueidentifier NOT NULL
, [PrinterId] uniqueidentifier NOT NULL
, [PreferenceOrder] int NULL
, CONSTRAINT [PK_LocationPrinters] PRIMARY KEY ([LocationPrinterId])
, CONSTRAINT [FK_LocationPrinters_Locations] FOREIGN KEY ([LocationId]) REFERENCES [Locations]([LocationId])
, CONSTRAINT [FK_LocationPrinters_Printers] FOREIGN KEY ([PrinterId]) REFERENCES [Printers]([PrinterId])
)";
            }
        }

        /// <summary>
        /// A mapping is chosen by its printer's SiteId alone, the same condition PrinterPopulator
        /// applies. So every selected PrinterId is among the printers that populator selects.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    lp.LocationPrinterId,
    lp.LocationId,
    lp.PrinterId,
    lp.PreferenceOrder
FROM LocationPrinters lp 
    INNER JOIN Printers p
        ON lp.PrinterId = p.PrinterId
WHERE p.SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// AreaPopulator and OrderTypePopulator are listed for FK_AreaLocation and FK_DefaultOrderType
    /// respectively.
    /// </summary>
    [DependsOn(typeof(AreaPopulator))]
    [DependsOn(typeof(OrderTypePopulator))]
    class LocationPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "Locations";
            }
        }

        /// <summary>
        /// IsCashPreAuthorizationRequired and IsActive are NOT NULL without defaults, so a row must
        /// supply them. The other NOT NULL bit columns fall back to their declared defaults when
        /// omitted. DefaultOperationModeId has no foreign key, while DefaultOrderTypeId does.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Locations] (
  [LocationId] uniqueidentifier DEFAULT (newid()) NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [TableNumber] ntext NOT NULL
, [AreaId] uniqueidentifier NOT NULL
, [IsPreAuthorizationRequired] bit DEFAULT ((0)) NOT NULL
, [ExternalCode] int NULL
, [DefaultOrderTypeId] uniqueidentifier NULL
, [IsCashPreAuthorizationRequired] bit NOT NULL
, [PrintAfterSend] bit DEFAULT ((0)) NOT NULL
, [PrintAfterPay] bit DEFAULT ((0)) NOT NULL
, [IsActive] bit NOT NULL
, [Available] bit DEFAULT (1) NOT NULL
, [DefaultOperationModeId] uniqueidentifier NULL
, [OutputType] int NULL
, [TrainingOnly] bit DEFAULT (0) NOT NULL
, [ShortLocationDescription] ntext NULL
, CONSTRAINT [PK_Locations] PRIMARY KEY ([LocationId])
, CONSTRAINT [FK_AreaLocation] FOREIGN KEY ([AreaId]) REFERENCES [Areas]([AreaId])
, CONSTRAINT [FK_DefaultOrderType] FOREIGN KEY ([DefaultOrderTypeId]) REFERENCES [OrderTypes]([OrderTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT l.LocationId
	,l.Name
	,l.Description
	,l.TableNumber
	,l.AreaId
	,l.IsPreAuthorizationRequired
	,l.ExternalCode
	,l.DefaultOrderTypeId
	,l.IsCashPreAuthorizationRequired
	,l.PrintAfterSend
	,l.PrintAfterPay
	,l.IsActive
    ,1
	,l.DefaultOperationModeId
	,l.OutputType
	,l.TrainingOnly
    ,l.ShortLocationDescription
FROM Locations l
INNER JOIN Areas ON l.AreaId = Areas.AreaId
INNER JOIN AreaSites On AreaSites.AreaId = Areas.AreaId
WHERE Areas.AccountId = @accountId
    AND AreaSites.SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// PrinterId and FailoverPrinterId both reference Printers, so this single dependency covers
    /// both foreign keys.
    /// </summary>
    [DependsOn(typeof(PrinterPopulator))]
    class PrinterFailoverPrinterPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "PrinterFailoverPrinters";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PrinterFailoverPrinters] (
  [PrinterFailoverPrinterId] uniqueidentifier NOT NULL
, [PrinterId] uniqueidentifier NOT NULL
, [FailoverPrinterId] uniqueidentifier NOT NULL
, [FailoverOrder] int NOT NULL
, CONSTRAINT [PK_PrinterFailoverPrinters] PRIMARY KEY ([PrinterFailoverPrinterId])
, CONSTRAINT [FK_PrinterFailoverPrinters_Printers] FOREIGN KEY ([PrinterId]) REFERENCES [Printers]([PrinterId])
, CONSTRAINT [FK_PrinterFailoverPrinters_Printers1] FOREIGN KEY ([FailoverPrinterId]) REFERENCES [Printers]([PrinterId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT pfp.PrinterFailoverPrinterId,
		pfp.PrinterId,
		pfp.FailoverPrinterId,
		pfp.FailoverOrder
FROM PrinterFailoverPrinters pfp
	INNER JOIN Printers p
		ON p.PrinterId = pfp.PrinterId
	INNER JOIN Printers fp
		ON fp.PrinterId = pfp.FailoverPrinterId
WHERE p.SiteId = @siteId
	AND fp.SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// PrinterModelPopulator is listed for PrinterModelId, although CREATE_SQL declares no foreign
    /// key for that column. DuplicateReceiptPrinterId is likewise a reference without a constraint.
    /// </summary>
    [DependsOn(typeof(PrinterModelPopulator))]
    class PrinterPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "Printers";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Printers] (
  [PrinterId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [Disabled] bit NOT NULL
, [PrinterModelId] uniqueidentifier NULL
, [HasCashRegister] bit NOT NULL
, [DualCashDrawer] bit NOT NULL
, [GroupBySeatNumber] bit NOT NULL
, [CompulsoryCashDrawer] bit NOT NULL
, [DuplicateReceiptPrinterId] uniqueidentifier NULL
, CONSTRAINT [PK_Printers] PRIMARY KEY ([PrinterId])
)";
            }
        }

        /// <summary>
        /// SiteId filters the source but is neither selected nor present in the destination schema,
        /// so the destination Printers table keeps no site column.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    PrinterId,
    Name,
    Description,
    Disabled,
    PrinterModelId,
    HasCashRegister,
    DualCashDrawer,
    GroupBySeatNumber,
    CompulsoryCashDrawer,
    DuplicateReceiptPrinterId
FROM Printers
WHERE SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// This is a lookup of printer models whose text columns are bounded nvarchar, unlike the ntext
    /// columns of Printers.
    /// </summary>
    class PrinterModelPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "PrinterModels";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PrinterModels] (
  [PrinterModelId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Description] nvarchar(500) NULL
, [Manufacturer] nvarchar(200) NULL
, [EscapeSequence] nvarchar(1000) NULL
, [EscapeSequence2] nvarchar(1000) NULL
, CONSTRAINT [PK_PrinterModels] PRIMARY KEY ([PrinterModelId])
)";
            }
        }

        /// <summary>
        /// All models are selected with no site filter, so a printer of any site can resolve its
        /// PrinterModelId.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    PrinterModelId,
    Name,
    Description,
    Manufacturer,
    EscapeSequence,
    EscapeSequence2
FROM PrinterModels";
            }
        }

    }

    /// <summary>
    /// Locations.DefaultOrderTypeId and LocationOrderTypes.OrderTypeId reference this table, which
    /// is why both of those populators list it in DependsOn.
    /// </summary>
    class OrderTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "OrderTypes";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [OrderTypes] (
  [OrderTypeId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Description] nvarchar(100) NULL
, [EnumName] nvarchar(50) NOT NULL
, [ExternalCode] int NOT NULL
, [EnumValue] int NOT NULL
, CONSTRAINT [PK_OrderTypes] PRIMARY KEY ([OrderTypeId])
)";
            }
        }

        /// <summary>
        /// It selects every order type. ORDER BY ExternalCode is the only ordering clause among the
        /// queries in this namespace.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT OrderTypeId
	,NAME
	,Description
	,EnumName
	,ExternalCode
	,EnumValue
FROM OrderTypes
ORDER BY ExternalCode";
            }
        }
    }

    /// <summary>
    /// This is a self-contained lookup: it has no foreign keys and no DependsOn, and no populator
    /// in this namespace lists it as a dependency.
    /// </summary>
    class KitchenDisplayModePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "KitchenDisplayModes";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [KitchenDisplayModes] (
  [KitchenDisplayModeId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Description] nvarchar(100) NULL
, [EnumName] nvarchar(50) NOT NULL
, [ExternalCode] int NOT NULL
, CONSTRAINT [PK_KitchenDisplayModes] PRIMARY KEY ([KitchenDisplayModeId])
)";
            }
        }

        /// <summary>
        /// The query is unfiltered, so every kitchen display mode is selected for any site.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    KitchenDisplayModeId,
    Name,
    Description,
    EnumName,
    ExternalCode
FROM KitchenDisplayModes";
            }
        }
    }

    /// <summary>
    /// It has the same column layout as KitchenDisplayModes except for a longer Description, and no
    /// FOREIGN KEY clause in this namespace references it.
    /// </summary>
    class ModePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "Modes";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Modes] (
  [ModeId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Description] nvarchar(500) NULL
, [EnumName] nvarchar(50) NOT NULL
, [ExternalCode] int NOT NULL
, CONSTRAINT [PK_Modes] PRIMARY KEY ([ModeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    ModeId,
    Name,
    Description,
    EnumName,
ExternalCode
FROM Modes";
            }
        }
    }

    /// <summary>
    /// TopicPopulator is listed because Topic_TopicId is a NOT NULL foreign key into Topics, so
    /// every event type needs its topic row.
    /// </summary>
    [DependsOn(typeof(TopicPopulator))]
    class EventTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "EventTypes";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [EventTypes] (
  [EventTypeId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [Topic_TopicId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_EventTypes] PRIMARY KEY ([EventTypeId])
, CONSTRAINT [FK_EventTypeTopic] FOREIGN KEY ([Topic_TopicId]) REFERENCES [Topics]([TopicId])
)";
            }
        }

        /// <summary>
        /// The query is unfiltered, so all event types are selected for every site.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    EventTypeId,
    Name,
    Description,
    Topic_TopicId
FROM EventTypes";
            }
        }
    }

    /// <summary>
    /// This is a join table between Devices and EventTypes. Its foreign key columns are named
    /// EventTypeEventTypeId and DeviceDeviceId.
    /// </summary>
    [DependsOn(typeof(DevicePopulator))]
    [DependsOn(typeof(EventTypePopulator))]
    class DeviceEventTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "DeviceEventTypes";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [DeviceEventTypes] (
  [DeviceEventTypeId] uniqueidentifier NOT NULL
, [EventTypeEventTypeId] uniqueidentifier NOT NULL
, [DeviceDeviceId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_DeviceEventTypes] PRIMARY KEY ([DeviceEventTypeId])
, CONSTRAINT [FK_DeviceDeviceEventType] FOREIGN KEY ([DeviceDeviceId]) REFERENCES [Devices]([DeviceId])
, CONSTRAINT [FK_EventTypeDeviceEventType] FOREIGN KEY ([EventTypeEventTypeId]) REFERENCES [EventTypes]([EventTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
     det.DeviceEventTypeId,
     det.EventTypeEventTypeId,
     det.DeviceDeviceId
FROM  DeviceEventTypes det
    INNER JOIN SiteDevices sd
        ON  det.DeviceDeviceId = sd.DeviceId
WHERE sd.SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// DevicePopulator is listed for the DeviceId foreign key in FK_DeviceDeviceNic.
    /// </summary>
    [DependsOn(typeof(DevicePopulator))]
    class DeviceNicPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "DeviceNics";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [DeviceNics] (
  [DeviceNicId] uniqueidentifier NOT NULL
, [MacAddress] nvarchar(500) NULL
, [IpAddress] nvarchar(500) NULL
, [Assigned] bit NULL
, [Disabled] bit NULL
, [DeviceId] uniqueidentifier NOT NULL
, [LastCheckIn] datetime NULL
, CONSTRAINT [PK_DeviceNics] PRIMARY KEY ([DeviceNicId])
, CONSTRAINT [FK_DeviceDeviceNic] FOREIGN KEY ([DeviceId]) REFERENCES [Devices]([DeviceId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
	DeviceNicId,
	MacAddress,
	IpAddress, 
	Assigned,
	DeviceNics.Disabled,
	DeviceNics.DeviceId, 
    DeviceNics.LastCheckIn
FROM DeviceNics
	INNER JOIN viewMELVAVELSiteConceptDevices v
		ON DeviceNics.DeviceId = v.DeviceId
WHERE (SiteId = @siteId OR IsSiteDevice=1) AND AccountId= @accountId";
            }
        }
    }

    /// <summary>
    /// This has no DependsOn. DevicePopulator depends on it because Devices.CustomerDisplayId
    /// references CustomerDisplays. Its own DeviceId column carries no foreign key.
    /// </summary>
    class CustomerDisplayPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "CustomerDisplays";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [CustomerDisplays] (
  [CustomerDisplayId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NULL
, [ComPort] int NULL
, [Disabled] bit NOT NULL
, [IpAddress] nvarchar(50) NULL
, [DisplayType] int NOT NULL
, [DeviceId] UNIQUEIDENTIFIER NULL
, [IsAllowPayment] bit NOT NULL
, CONSTRAINT [PK_CustomerDisplays] PRIMARY KEY ([CustomerDisplayId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    CustomerDisplayId,
    Name,
    ISNULL(ComPort,0)  AS ComPort,
    Disabled,
    IpAddress,
    DisplayType,
    DeviceId,
    IsAllowPayment
FROM CustomerDisplays
WHERE SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// Eight dependencies are listed. Six match FOREIGN KEY clauses in CREATE_SQL. ScalePopulator
    /// and ScannerPopulator correspond by name to ScaleId and ScannerId, which carry no constraint.
    /// </summary>
    [DependsOn(typeof(ApplicationConfigurationPopulator))]
    [DependsOn(typeof(CoinDispenserPopulator))]
    [DependsOn(typeof(CustomerDisplayPopulator))]
    [DependsOn(typeof(DeviceConfigurationPopulator))]
    [DependsOn(typeof(ListenerTypePopulator))]
    [DependsOn(typeof(PaymentDevicePopulator))]
    [DependsOn(typeof(ScalePopulator))]
    [DependsOn(typeof(ScannerPopulator))]
    class DevicePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "Devices";
            }
        }

        /// <summary>
        /// DeviceConfigurationId and ApplicationConfigurationId are NOT NULL foreign keys, so every
        /// device needs both referenced rows. The other hardware references are nullable.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Devices] (
  [DeviceId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [Disabled] bit NOT NULL
, [DeviceConfigurationId] uniqueidentifier NOT NULL
, [ApplicationConfigurationId] uniqueidentifier NOT NULL
, [ListenerTypeID] uniqueidentifier NULL
, [PrinterId] uniqueidentifier NULL
, [RegistrationId] uniqueidentifier NULL
, [ScaleId] uniqueidentifier NULL
, [ScannerId] uniqueidentifier NULL
, [CoinDispenserId] uniqueidentifier NULL
, [PaymentDeviceId] uniqueidentifier NULL
, [CustomerDisplayId] uniqueidentifier NULL
, [EnableDrawerAssignment] bit NOT NULL
, CONSTRAINT [PK_Devices] PRIMARY KEY ([DeviceId])
, CONSTRAINT [FK_ApplicationConfigurationDevice] FOREIGN KEY ([ApplicationConfigurationId]) REFERENCES [ApplicationConfigurations]([ApplicationConfigurationId])
, CONSTRAINT [FK_Devices_CoinDispensers] FOREIGN KEY ([CoinDispenserId]) REFERENCES [CoinDispensers]([CoinDispenserId])
, CONSTRAINT [FK_DeviceConfigurationDevice] FOREIGN KEY ([DeviceConfigurationId]) REFERENCES [DeviceConfigurations]([DeviceConfigurationId])
, CONSTRAINT [FK_DEVICES_CUSTOMERDISPLAY] FOREIGN KEY ([CustomerDisplayId]) REFERENCES [CustomerDisplays]([CustomerDisplayId])
, CONSTRAINT [FK_Devices_PaymentDevices] FOREIGN KEY ([PaymentDeviceId]) REFERENCES [PaymentDevices]([PaymentDeviceId])
, CONSTRAINT [FK_Devices_ListenerTypes] FOREIGN KEY ([ListenerTypeID]) REFERENCES [ListenerTypes]([ListenerTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
	DeviceId,
	Name,
	Description,
	Disabled,
	DeviceConfigurationId,
	ApplicationConfigurationId,
	ListenerTypeID,
	CASE WHEN SiteId = @siteId THEN PrinterId ELSE NULL END PrinterId,
    RegistrationId,
    CASE WHEN SiteId = @siteId THEN ScaleId ELSE NULL END ScaleId, 
    CASE WHEN SiteId = @siteId THEN ScannerId ELSE NULL END ScannerId,
    CASE WHEN SiteId = @siteId THEN CoinDispenserId ELSE NULL END CoinDispenserId,
    CASE WHEN SiteId = @siteId THEN PaymentDeviceId ELSE NULL END PaymentDeviceId,
    CASE WHEN SiteId = @siteId THEN CustomerDisplayId ELSE NULL END CustomerDisplayId,
    EnableDrawerAssignment
FROM viewMELVAVELSiteConceptDevices
WHERE (SiteId = @siteId OR IsSiteDevice=1) AND AccountId = @accountId";
            }
        }
    }

    /// <summary>
    /// This is the root lookup for EventTypes and has no foreign keys of its own.
    /// </summary>
    class TopicPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "Topics";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Topics] (
  [TopicId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, CONSTRAINT [PK_Topics] PRIMARY KEY ([TopicId])
)";
            }
        }

        /// <summary>
        /// The query is unfiltered, so every topic is selected for any site.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    TopicId,
    Name,
    Description
FROM Topics";
            }
        }
    }

    /// <summary>
    /// This has no DependsOn. DevicePopulator lists it because Devices.PaymentDeviceId references
    /// PaymentDevices.
    /// </summary>
    class PaymentDevicePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "PaymentDevices";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PaymentDevices] (
  [PaymentDeviceId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [ComPort] int NULL
, [Disabled] bit NOT NULL
, [PaymentDeviceType] int NOT NULL
, [Host] nvarchar(255) NULL
, [PortNumber] int NULL
, [GCTipOnDevice] bit NOT NULL
, CONSTRAINT [PK_PaymentDevices] PRIMARY KEY ([PaymentDeviceId])
);
";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    PaymentDeviceId,
    Name,
    COALESCE(ComPort,0) ComPort, /* Required for backward compatibility */
    Disabled,
    PaymentDeviceType,
    Host,
    PortNumber,
    GCTipOnDevice
FROM PaymentDevices
WHERE SiteId = @siteId";
            }
        }
    }

    /// <summary>
    /// This has no DependsOn. Devices.DeviceConfigurationId is a NOT NULL foreign key into this
    /// table, which is why DevicePopulator lists it.
    /// </summary>
    class DeviceConfigurationPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "DeviceConfigurations";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [DeviceConfigurations] (
  [DeviceConfigurationId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [Manufacture] ntext NULL
, [Model] ntext NULL
, [MultiGestureSupport] bit NULL
, [ScreenWidth] int NOT NULL
, [ScreenHeight] int NOT NULL
, [PreAuthRequired] bit NOT NULL
, [AutoAttach] bit NOT NULL
, CONSTRAINT [PK_DeviceConfigurations] PRIMARY KEY ([DeviceConfigurationId])
)";
            }
        }

        /// <summary>
        /// The query is unfiltered, so every configuration is present for any device selected for
        /// the site, including devices taken from other sites through IsSiteDevice=1.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    DeviceConfigurationId,
    Name,
    Description,
    Manufacture,
    Model,
    MultiGestureSupport,
    ScreenWidth,
    ScreenHeight,
    PreAuthRequired,
    AutoAttach
FROM DeviceConfigurations";
            }
        }
    }
}
