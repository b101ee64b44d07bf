/*
 * Defines the SiteMenuItemLocationRoutes table, which routes a menu item at a site to a location.
 * It is filled with the active routes of one site.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(LocationPopulator))]
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(SitePopulator))]
    internal class SiteMenuItemLocationRoutePopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "SiteMenuItemLocationRoutes"; } }

        /// <summary>
        /// The foreign keys cover only MenuItems and Sites. LocationId is nullable and has no
        /// foreign key, though LocationPopulator is named as a dependency, and PrintAtLocalPrinter
        /// defaults to 0.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [SiteMenuItemLocationRoutes] (
  [SiteMenuItemLocationRouteId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, [LocationId] uniqueidentifier NULL
, [IsActive] bit NOT NULL
, [PrintAtLocalPrinter] bit NOT NULL DEFAULT ((0))
, CONSTRAINT [PK_MenuItemPrepRoutes] PRIMARY KEY ([SiteMenuItemLocationRouteId])
, CONSTRAINT [FK_MenuItemPrepRoutes_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_MenuItemPrepRoutes_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
	smilr.SiteMenuItemLocationRouteId,
	smilr.SiteId,
	smilr.MenuItemId,
	smilr.LocationId,
	smilr.IsActive,
    smilr.PrintAtLocalPrinter
FROM SiteMenuItemLocationRoutes smilr
WHERE smilr.SiteId = @siteId AND smilr.IsActive = 1";
            }
        }
    }
}
