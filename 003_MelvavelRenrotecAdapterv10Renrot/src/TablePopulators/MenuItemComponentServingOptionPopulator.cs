/*
 * Defines the destination table of serving-option assignments. Its query merges the output of two
 * site-scoped table-valued functions into one row set, in the table's column order.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ComponentPopulator))]
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(ServingOptionPopulator))]
    class MenuItemComponentServingOptionPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "MenuItemComponentServingOptions"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // ComponentId and MenuItemId are both nullable, so a row may point at a menu item,
                // a component or both. SQL Server skips the foreign key check for a NULL column,
                // while ServingOptionId must always match a ServingOptions row.
                return @"
CREATE TABLE [MenuItemComponentServingOptions] (
  [MenuItemComponentServingOptionId] uniqueidentifier NOT NULL
, [IsDefault] bit NOT NULL
, [ServingOptionId] uniqueidentifier NOT NULL
, [ComponentId] uniqueidentifier NULL
, [MenuItemId] uniqueidentifier NULL
, [IsActive] bit NULL
, CONSTRAINT [PK_MenuItemComponentServingOptions] PRIMARY KEY ([MenuItemComponentServingOptionId])
, CONSTRAINT [FK_ComponentMenuItemComponentServingOption] FOREIGN KEY ([ComponentId]) REFERENCES [Components]([ComponentId])
, CONSTRAINT [FK_MenuItemMenuItemComponentServingOption] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_ServingOptionMenuItemComponentServingOption] FOREIGN KEY ([ServingOptionId]) REFERENCES [ServingOptions]([ServingOptionId])

)";
            }
        }
        
        protected override string SELECT_SQL
        {
            get
            {
                // UNION ALL keeps every row from both functions. If the same
                // MenuItemComponentServingOptionId came back from each, inserting both would
                // violate PK_MenuItemComponentServingOptions.
                return @"
SELECT MenuItemComponentServingOptionId, IsDefault, ServingOptionId, ComponentId, MenuItemId, IsActive
    FROM dbo.fnGetMenuItemServingOptions(@siteId)

UNION ALL

SELECT MenuItemComponentServingOptionId, IsDefault, ServingOptionId, ComponentId, MenuItemId, IsActive
    FROM dbo.fnGetComponentServingOptions(@siteId)";
            }
        }
    }
}
