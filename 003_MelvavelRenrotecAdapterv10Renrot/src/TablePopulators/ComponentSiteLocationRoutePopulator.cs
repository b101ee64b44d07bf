/*
 * Describes the ComponentSiteLocationRoutes table, with foreign keys to Locations, Components and
 * Sites, and a query that reads a single site's active component routes.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
/// <summary>
/// There is one DependsOn for each table that the three foreign keys in CREATE_SQL reference. Those
/// tables must exist before this CREATE statement runs, or the REFERENCES clauses fail.
/// </summary>
[DependsOn(typeof(LocationPopulator))]
[DependsOn(typeof(ComponentPopulator))]
[DependsOn(typeof(SitePopulator))]
internal class ComponentSiteLocationRoutePopulator : TablePopulator
        {
        /// <summary>
        /// Get the name of the destination table
        /// </summary>
        protected override string DestinationTableName => @"ComponentSiteLocationRoutes";

        protected override string CREATE_SQL => @"
CREATE TABLE [ComponentSiteLocationRoutes] (
  [ComponentSiteLocationRouteId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [ComponentId] uniqueidentifier NOT NULL
, [LocationId] uniqueidentifier NOT NULL
, [IsActive] bit NOT NULL
, CONSTRAINT [PK_ComponentSiteLocationRoutes] PRIMARY KEY ([ComponentSiteLocationRouteId])
, CONSTRAINT [FK_ComponentSiteLocationRoutes_Locations] FOREIGN KEY ([LocationId]) REFERENCES [Locations]([LocationId])
, CONSTRAINT [FK_ComponentSiteLocationRoutes_Components] FOREIGN KEY ([ComponentId]) REFERENCES [Components]([ComponentId])
, CONSTRAINT [FK_ComponentSiteLocationRoutes_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId])
)";

        /// <summary>
        /// Inactive routes are filtered out, so the IsActive column of every copied row holds 1.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
	complr.ComponentSiteLocationRouteId,
	complr.SiteId,
	complr.ComponentId,
	complr.LocationId,
	complr.IsActive
FROM ComponentSiteLocationRoutes complr
WHERE complr.SiteId = @siteId AND complr.IsActive = 1";
    }
}
