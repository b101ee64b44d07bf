/*
 * Copies one site's kitchen prep time rows into a local table. SELECT_SQL keeps the rows whose
 * SiteId equals @siteId, and CREATE_SQL gives each row foreign keys to Sites, Components and
 * PrepCategories.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// For each of these three attributes, DependencyCalculator adds an edge from the named
    /// populator to this one, so the parent tables are filled before these rows.
    /// </summary>
    [DependsOn(typeof(SitePopulator))]
    [DependsOn(typeof(ComponentPopulator))]
    [DependsOn(typeof(PrepCategoryPopulator))]
    internal class ComponentSitePrepCategoryPrepTimePopulator : TablePopulator
    {
        protected override string DestinationTableName => "ComponentSitePrepCategoryPrepTimes";

        /// <summary>
        /// The only key is the row's own id, so nothing makes the SiteId, ComponentId and
        /// PrepCategoryId combination unique.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [ComponentSitePrepCategoryPrepTimes] (
  [ComponentSitePrepCategoryPrepTimeId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [ComponentId] uniqueidentifier NOT NULL
, [PrepCategoryId] uniqueidentifier NOT NULL
, [KitchenPrepTime] int NULL
, CONSTRAINT [PK_ComponentSitePrepCategoryPrepTimes] PRIMARY KEY ([ComponentSitePrepCategoryPrepTimeId])
, CONSTRAINT [FK_ComponentSitePrepCategoryPrepTimes_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId])
, CONSTRAINT [FK_ComponentSitePrepCategoryPrepTimes_Components] FOREIGN KEY ([ComponentId]) REFERENCES [Components]([ComponentId])
, CONSTRAINT [FK_ComponentSitePrepCategoryPrepTimes_PrepCategories] FOREIGN KEY ([PrepCategoryId]) REFERENCES [PrepCategories]([PrepCategoryId])
)";

        /// <summary>
        /// A null KitchenPrepTime is kept; the site reads it as no prep time.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    cspcpt.ComponentSitePrepCategoryPrepTimeId,
    cspcpt.SiteId,
    cspcpt.ComponentId,
    cspcpt.PrepCategoryId,
    cspcpt.KitchenPrepTime
FROM ComponentSitePrepCategoryPrepTimes cspcpt
WHERE cspcpt.SiteId = @siteId";
    }
}
