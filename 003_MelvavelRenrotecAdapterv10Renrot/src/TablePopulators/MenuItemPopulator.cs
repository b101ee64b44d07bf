/*
 * Supplies the base TablePopulator with the menu items table: it creates a MenuItems table in the
 * SQL CE destination, then the base class runs the select against the source with the site id and
 * copies each row into that table. The DependsOn entries name the populators for the two tables
 * the foreign keys reference.
 */
using Melvavel.RenrotecAdapter_v_1_0.Adapters;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemTypePopulator))]
    [DependsOn(typeof(SalesCategoryPopulator))]
    internal class MenuItemPopulator : TablePopulator
    {
        /// <summary>
        /// Also the TableDirect target the base class inserts into, so it must equal the table name
        /// in CREATE_SQL.
        /// </summary>
        protected override string DestinationTableName
        {
            get { return "MenuItems"; }
        }

        /// <summary>
        /// Column order matters: the base class copies each selected value by index, so the SELECT
        /// below must list its columns in this same order; both have 31.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return
 @"
CREATE TABLE [MenuItems] (
  [MenuItemId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [ButtonLabel] ntext NULL
, [Description] ntext NULL
, [StartDate] datetime NULL
, [EndDate] datetime NULL
, [IsBYO] bit NOT NULL
, [IsRefillable] bit NOT NULL
, [DisplayOrder] int DEFAULT ((0)) NOT NULL
, [AgeVerificationRequired] bit DEFAULT ((0)) NOT NULL
, [ExternalCode] int NULL
, [NumberOfPlacements] int NOT NULL
, [SalesCategoryId] uniqueidentifier NOT NULL
, [PrepDescription] ntext NULL
, [PrepType] int DEFAULT ((1)) NULL
, [AllowSaveToFavorite] bit NOT NULL
, [IsActive] bit NOT NULL
, [MenuItemTypeId] uniqueidentifier NULL
, [BackgroundColor] nvarchar(50) NULL
, [IsTaxable] bit NOT NULL
, [IsPrepared] bit DEFAULT ((1)) NOT NULL
, [PrintOnCheck] bit DEFAULT (1) NOT NULL
, [RedemptionCount] int DEFAULT (1) NOT NULL
, [AllowForWebOrdering] bit NOT NULL
, [TareWeight] numeric(18,2) DEFAULT (0) NOT NULL
, [IsSoldByWeight] bit DEFAULT (0) NOT NULL
, [Barcode] nvarchar(50) NULL
, [EnableSeatNumber] bit DEFAULT (0) NOT NULL
, [RestrictedPermissionRequired] bit DEFAULT (0) NOT NULL
, [CoverCount] numeric(6,2) DEFAULT (0) NOT NULL
, [GuestModificationCheckboxView] bit DEFAULT (0) NOT NULL
, CONSTRAINT [PK_MenuItems] PRIMARY KEY ([MenuItemId])
, CONSTRAINT [FK_MenuItems_MenuItemTypes] FOREIGN KEY ([MenuItemTypeId]) REFERENCES [MenuItemTypes]([MenuItemTypeId])
, CONSTRAINT [FK_MenuItems_SalesCategories] FOREIGN KEY ([SalesCategoryId]) REFERENCES [SalesCategories]([SalesCategoryId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
	MenuItemId,
	Name,
    ButtonLabel,
	Description,
	StartDate,
	EndDate,
	IsBYO,
	IsRefillable,
	DisplayOrder,
	AgeVerificationRequired,
	ExternalCode,
	NumberOfPlacements,
	SalesCategoryId,
	PrepDescription,
	PrepType,
	AllowSaveToFavorite,
	CONVERT(bit, IsActive),
	MenuItemTypeId,
	BackgroundColor,
	CONVERT(bit, IsTaxable),
	IsPrepared,
	PrintOnCheck,
	RedemptionCount,
	AllowForWebOrdering,
	TareWeight,
	IsSoldByWeight,
	Barcode,
    EnableSeatNumber,
    RestrictedPermissionRequired,
    CoverCount,
    GuestModificationCheckboxView
FROM dbo.fnGetSiteMenuItems(@siteId)";
            }
        }
    }
}
