/*
 * Copies per-area route overrides for one site into AreaLocationRouteOverrides, keyed by area plus
 * intended route location; both location columns reference Locations and the area references
 * Areas.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(AreaPopulator))]
    [DependsOn(typeof(LocationPopulator))]
    internal class AreaLocationRouteOverridePopulator : TablePopulator
    {

        protected override string DestinationTableName =>
            "AreaLocationRouteOverrides";

        /// <summary>
        /// OverrideRouteLocationId is the only nullable column, so a row may name an intended
        /// location with no override location.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [AreaLocationRouteOverrides] (
  [AreaId] uniqueidentifier NOT NULL
, [IntendedRouteLocationId] uniqueidentifier NOT NULL
, [OverrideRouteLocationId] uniqueidentifier NULL
, CONSTRAINT [PK_AreaLocationRouteOverrides] PRIMARY KEY ([AreaId],[IntendedRouteLocationId])
, CONSTRAINT [FK_AreaLocationRouteOverrides_Areas] FOREIGN KEY ([AreaId]) REFERENCES [Areas]([AreaId])
, CONSTRAINT [FK_AreaLocationRouteOverrides_IntendedLocation] FOREIGN KEY ([IntendedRouteLocationId]) REFERENCES [Locations]([LocationId])
, CONSTRAINT [FK_AreaLocationRouteOverrides_OverrideLocation] FOREIGN KEY ([OverrideRouteLocationId]) REFERENCES [Locations]([LocationId])
)";

        protected override string SELECT_SQL => @"
SELECT
    alro.AreaId,
    alro.IntendedRouteLocationId,
    alro.OverrideRouteLocationId
FROM AreaLocationRouteOverrides alro
		INNER JOIN AreaSites asi
			ON alro.AreaId = asi.AreaId
WHERE asi.SiteId =  @siteId";
    }
}
