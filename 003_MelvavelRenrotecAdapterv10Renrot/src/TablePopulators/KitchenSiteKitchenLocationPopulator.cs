/*
 * Copies the rows that link one site to its locations into a local table. SELECT_SQL keeps rows
 * whose SiteId equals @siteId, and CREATE_SQL ties each row to Sites and Locations.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The site's locations that count as kitchen locations. Sites and Locations must be filled
    /// first for the foreign keys.
    /// </summary>
    [DependsOn(typeof(SitePopulator))]
    [DependsOn(typeof(LocationPopulator))]
    internal class KitchenSiteKitchenLocationPopulator : TablePopulator
    {
        protected override string DestinationTableName => "KitchenSiteKitchenLocations";

        /// <summary>
        /// The key is a bigint here rather than the uniqueidentifier most copied tables use.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [KitchenSiteKitchenLocations] (
  [KitchenSiteKitchenLocationId] bigint NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [LocationId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_KitchenSiteKitchenLocations] PRIMARY KEY ([KitchenSiteKitchenLocationId])
, CONSTRAINT [FK_KitchenSiteKitchenLocations_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId])
, CONSTRAINT [FK_KitchenSiteKitchenLocations_Locations] FOREIGN KEY ([LocationId]) REFERENCES [Locations]([LocationId])
)";

        /// <summary>
        /// Rows are picked by SiteId alone, and this query does not check the location against the
        /// site's areas.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    KitchenSiteKitchenLocationId,
    SiteId,
    LocationId
FROM KitchenSiteKitchenLocations
WHERE SiteId = @siteId";
    }
}
