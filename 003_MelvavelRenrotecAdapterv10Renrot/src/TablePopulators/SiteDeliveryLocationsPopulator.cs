/*
 * Copies one site's delivery locations, each with a name and a LimitedDelivery flag, into
 * SiteDeliveryLocations.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
[DependsOn(typeof(SitePopulator))]
internal class SiteDeliveryLocationsPopulator : TablePopulator
        {
        /// <summary>
        /// Get the name of the destination table
        /// </summary>
        protected override string DestinationTableName => @"SiteDeliveryLocations";

        protected override string CREATE_SQL => @"
CREATE TABLE [SiteDeliveryLocations] (
  [SiteDeliveryLocationId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [LocationName] nvarchar(4000) NOT NULL
, [LimitedDelivery] bit NOT NULL
, CONSTRAINT [PK_SiteDeliveryLocationId] PRIMARY KEY ([SiteDeliveryLocationId])
)";

        /// <summary>
        /// The created table has no foreign key to Sites, so the copied SiteId is stored without
        /// being checked against the Sites table.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    SiteDeliveryLocationId,
    SiteId,
    LocationName,
    LimitedDelivery
FROM SiteDeliveryLocations
WHERE SiteId = @siteId";
    }
}
