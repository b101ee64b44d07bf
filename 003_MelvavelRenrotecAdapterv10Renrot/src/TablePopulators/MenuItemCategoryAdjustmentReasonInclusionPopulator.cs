namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Both foreign keys need their parent rows present, so menu item categories and adjustment
    /// reasons come first.
    /// </summary>
    [DependsOn(typeof(MenuItemCategoryPopulator))]
    [DependsOn(typeof(AdjustmentReasonPopulator))]
    internal class MenuItemCategoryAdjustmentReasonInclusionPopulator : TablePopulator
    {
        protected override string DestinationTableName => "MenuItemCategoryAdjustmentReasonInclusions";

        protected override string CREATE_SQL => @"
CREATE TABLE [MenuItemCategoryAdjustmentReasonInclusions] (
  [AdjustmentReasonId] uniqueidentifier NOT NULL
, [MenuItemCategoryId] uniqueidentifier NOT NULL
, CONSTRAINT [FK_MenuItemCategoryAdjustmentReasonInclusions_AdjustmentReasons] FOREIGN KEY ([AdjustmentReasonId]) REFERENCES [AdjustmentReasons]([AdjustmentReasonID])
, CONSTRAINT [FK_MenuItemCategoryAdjustmentReasonInclusions_MenuItemCategories] FOREIGN KEY ([MenuItemCategoryId]) REFERENCES [MenuItemCategories]([MenuItemCategoryId])
)";

        /// <summary>
        /// Categories are picked by account and reasons by the site function, as their own
        /// populators pick them, so every copied link points at rows that are copied.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    micari.AdjustmentReasonId,
    micari.MenuItemCategoryId
FROM MenuItemCategoryAdjustmentReasonInclusions micari
    INNER JOIN MenuItemCategories mic
        ON mic.MenuItemCategoryId = micari.MenuItemCategoryId
    INNER JOIN fnGetSiteAdjustmentReasons(@siteId) ar
        ON ar.AdjustmentReasonId = micari.AdjustmentReasonId
WHERE mic.AccountId = @accountId";
    }
}
