/*
 * Defines the PromoMediaItems table, which links promo items to media items with a presentation
 * type. It is filled with the links whose promo item's menu item appears in viewSiteMenuItems for
 * one site.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MediaItemPresentationTypePopulator))]
    [DependsOn(typeof(PromoItemPopulator))]
    internal class PromoMediaItemPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "PromoMediaItems"; } }

        /// <summary>
        /// The foreign keys cover the presentation type and the promo item, so those tables must
        /// exist first. MediaItemId has no foreign key.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PromoMediaItems] (
  [PromoMediaItemId] uniqueidentifier NOT NULL
, [PromoItemId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [MediaItemPresentationTypeId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_PromoMediaItems] PRIMARY KEY ([PromoMediaItemId])
, CONSTRAINT [FK_PromoMediaItems_MediaItemPresentationTypes] FOREIGN KEY ([MediaItemPresentationTypeId]) REFERENCES [MediaItemPresentationTypes]([MediaItemPresentationTypeId])
, CONSTRAINT [FK_PromoMediaItems_PromoItems] FOREIGN KEY ([PromoItemId]) REFERENCES [PromoItems]([PromoItemId])

)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT pmi.PromoMediaItemId
	,pmi.PromoItemId
	,pmi.MediaItemId
	,pmi.MediaItemPresentationTypeId
FROM PromoMediaItems pmi
    INNER JOIN PromoItems pim
        ON pmi.PromoItemId = pim.PromoItemId
    INNER JOIN viewSiteMenuItems smi
        ON smi.MenuItemId = pim.MenuItemId
WHERE smi.SiteId = @siteId";
            }
        }
    }
}
