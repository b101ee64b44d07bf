/*
 * Defines the destination PricingLevelJunctions table, which attaches a pricing level to a menu
 * item, a component, a menu item component or a serving option assignment. It gathers those rows
 * for a site from four pricing functions. Its five foreign keys reference the tables made by the
 * five populators it depends on, so those tables must be created and filled first.
 * PricingLevelPopulator reads the same four functions to choose which pricing levels to copy.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(PricingLevelPopulator))]
    [DependsOn(typeof(MenuItemComponentPopulator))]
    [DependsOn(typeof(MenuItemComponentServingOptionPopulator))]
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(ComponentPopulator))]
    class PricingLevelJunctionPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "PricingLevelJunctions"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // Only PricingLevelId is required. The other link columns are nullable, so each
                // row fills in only the targets that apply to it, and TaxCategoryID has no foreign
                // key.
                return @"
CREATE TABLE [PricingLevelJunctions] (
  [PricingLevelJunctionId] uniqueidentifier NOT NULL
, [MenuItemComponentId] uniqueidentifier NULL
, [MenuItemComponentServingOptionId] uniqueidentifier NULL
, [MenuItemId] uniqueidentifier NULL
, [PricingLevelId] uniqueidentifier NOT NULL
, [TaxCategoryID] uniqueidentifier NULL
, [ComponentId] uniqueidentifier NULL
, [MenuId] uniqueidentifier DEFAULT ('00000000-0000-0000-0000-000000000000') NOT NULL
, CONSTRAINT [PK_PricingLevelJunctions] PRIMARY KEY ([PricingLevelJunctionId])
, CONSTRAINT [FK_MenuItemComponentPricingLevelJunction] FOREIGN KEY ([MenuItemComponentId]) REFERENCES [MenuItemComponents]([MenuItemComponentId])
, CONSTRAINT [FK_MenuItemComponentServingOptionPricingLevelJunction] FOREIGN KEY ([MenuItemComponentServingOptionId]) REFERENCES [MenuItemComponentServingOptions]([MenuItemComponentServingOptionId])
, CONSTRAINT [FK_MenuItemPricingLevelJunction] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_PricingLevelJunctions_Components] FOREIGN KEY ([ComponentId]) REFERENCES [Components]([ComponentId])
, CONSTRAINT [FK_PricingLevelPricingLevelJunction] FOREIGN KEY ([PricingLevelId]) REFERENCES [PricingLevels]([PricingLevelId])

)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // TaxCategoryID is always written as NULL. UNION, not UNION ALL, removes rows that
                // are identical in all eight columns across the functions. Rows that share a
                // PricingLevelJunctionId but differ elsewhere both remain and would collide on the
                // primary key.
                return @"
	SELECT PricingLevelJunctionId, MenuItemComponentId, MenuItemComponentServingOptionId, MenuItemId, PricingLevelId, NULL TaxCategoryID, ComponentId, MenuId
	    FROM dbo.fnGetSiteMenuItemPricing(@siteId)

	UNION

	SELECT PricingLevelJunctionId, MenuItemComponentId, MenuItemComponentServingOptionId, MenuItemId, PricingLevelId, NULL TaxCategoryID, ComponentId, MenuId
	    FROM dbo.fnGetSiteMenuItemComponentServingOptionPricing(@siteId)

	UNION
    
    SELECT PricingLevelJunctionId, MenuItemComponentId, MenuItemComponentServingOptionId, MenuItemId, PricingLevelId, NULL TaxCategoryID, ComponentId, MenuId
	    FROM dbo.fnGetSiteComponentServingOptionsPricing(@siteId)

	UNION

	SELECT PricingLevelJunctionId, MenuItemComponentId, MenuItemComponentServingOptionId, MenuItemId, PricingLevelId, NULL TaxCategoryID, ComponentId, MenuId
	    FROM dbo.fnGetSiteComponentPricing(@siteId)";
            }
        }
        
    }
}
