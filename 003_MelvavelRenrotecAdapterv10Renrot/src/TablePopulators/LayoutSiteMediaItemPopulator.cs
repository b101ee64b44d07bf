/*
 * Copies the media items laid out for one site, with their display order, into a
 * LayoutSiteMediaItems table.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MediaItemPopulator))]
    class LayoutSiteMediaItemPopulator : TablePopulator
    {
        protected override string DestinationTableName => "LayoutSiteMediaItems";

        #region DATA_ACCESS

        /// <summary>
        /// The table declares a primary key but no foreign keys, so SiteId and MediaItemId are not
        /// checked against other tables on insert.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [LayoutSiteMediaItems] (
  [LayoutSiteMediaItemId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [DisplayOrder] int NOT NULL
, CONSTRAINT [PK_LayoutSiteMediaItems] PRIMARY KEY ([LayoutSiteMediaItemId])
)";

        protected override string SELECT_SQL => @"
SELECT
    LayoutSiteMediaItemId,
    SiteId,
    MediaItemId,
    DisplayOrder
FROM LayoutSiteMediaItems
WHERE SiteId = @siteId";

        #endregion
    }
}
