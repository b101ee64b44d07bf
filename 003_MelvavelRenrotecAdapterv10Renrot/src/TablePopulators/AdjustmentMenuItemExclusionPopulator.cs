/*
 * Copies the adjustment-reason to menu-item exclusion pairs for one site into a local
 * AdjustmentMenuItemExclusions table, whose two foreign keys point at the AdjustmentReasons and
 * MenuItems tables built by the populators named in DependsOn.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(AdjustmentReasonPopulator))]
    internal class AdjustmentMenuItemExclusionPopulator : TablePopulator
    {
        protected override string DestinationTableName => "AdjustmentMenuItemExclusions";

        protected override string CREATE_SQL => @"
CREATE TABLE [AdjustmentMenuItemExclusions] (
  [AdjustmentReasonId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, CONSTRAINT [FK_AdjustmentMenuItemExclusions_AdjustmentReasons] FOREIGN KEY ([AdjustmentReasonId]) REFERENCES [AdjustmentReasons]([AdjustmentReasonID])
, CONSTRAINT [FK_AdjustmentMenuItemExclusions_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
)";

        protected override string SELECT_SQL => @"
SELECT
    amie.AdjustmentReasonId,
	amie.MenuItemId
FROM AdjustmentMenuItemExclusions amie
	INNER JOIN viewSiteMenuItems vsmi
		ON amie.MenuItemId = vsmi.MenuItemId

WHERE vsmi.SiteId = @siteId";
    }
}
