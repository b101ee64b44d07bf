/*
 * Creates the destination MenuItemComponents table linking menu items to components. It fills the
 * table from a site-scoped table-valued function, whose columns come back in the same order as the
 * table's.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ComponentPopulator))]
    [DependsOn(typeof(MenuItemPopulator))]
    class MenuItemComponentPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "MenuItemComponents"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // The newid() and zero defaults apply only to inserts that leave those columns
                // out. The select supplies both, so copied rows keep their source id and count.
                return @"
CREATE TABLE [MenuItemComponents] (
  [MenuItemComponentId] uniqueidentifier DEFAULT (newid()) NOT NULL
, [IsDefault] bit NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, [ComponentId] uniqueidentifier NOT NULL
, [ComponentCount] int DEFAULT ((0)) NOT NULL
, [IsActive] bit NULL
, CONSTRAINT [PK_MenuItemComponents] PRIMARY KEY ([MenuItemComponentId])
, CONSTRAINT [FK_ComponentMenuItemComponent] FOREIGN KEY ([ComponentId]) REFERENCES [Components]([ComponentId])
, CONSTRAINT [FK_MenuItemMenuItemComponent] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
)";
            }
        }
        
        protected override string SELECT_SQL
        {
            get
            {
                // Only @siteId is passed and no account filter appears here, so the scope rests on
                // what the function returns.
                return @"
SELECT
MenuItemComponentId,
IsDefault,
MenuItemId,
ComponentId,
ComponentCount,
IsActive
FROM dbo.fnGetSiteMenuItemComponents(@siteId)";
            }
        }
    }
}
