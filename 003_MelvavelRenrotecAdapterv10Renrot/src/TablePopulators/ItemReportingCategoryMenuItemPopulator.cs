namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Both foreign keys need their parent rows present, so item reporting categories and menu
    /// items come first.
    /// </summary>
    [DependsOn(typeof(ItemReportingCategoryPopulator))]
    [DependsOn(typeof(MenuItemPopulator))]
    internal class ItemReportingCategoryMenuItemPopulator : TablePopulator
    {
        protected override string DestinationTableName => "ItemReportingCategoryMenuItems";

        protected override string CREATE_SQL => @"
CREATE TABLE [ItemReportingCategoryMenuItems] (
  [ItemReportingCategoryMenuItemId] uniqueidentifier NOT NULL
, [ItemReportingCategoryId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_ItemReportingCategoryMenuItems] PRIMARY KEY ([ItemReportingCategoryMenuItemId])
, CONSTRAINT [FK_ItemReportingCategoryMenuItems_ItemReportingCategories] FOREIGN KEY ([ItemReportingCategoryId]) REFERENCES [ItemReportingCategories]([ItemReportingCategoryId])
, CONSTRAINT [FK_ItemReportingCategoryMenuItems_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
)";

        /// <summary>
        /// Menu items are picked by the same function as MenuItemPopulator, so every copied row
        /// points at a menu item of this site.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    ircmi.ItemReportingCategoryMenuItemId,
    ircmi.ItemReportingCategoryId,
    ircmi.MenuItemId
FROM ItemReportingCategoryMenuItems ircmi
    INNER JOIN ItemReportingCategories irc
        ON irc.ItemReportingCategoryId = ircmi.ItemReportingCategoryId
    INNER JOIN dbo.fnGetSiteMenuItems(@siteId) mi
        ON mi.MenuItemId = ircmi.MenuItemId
WHERE irc.AccountId = @accountId";
    }
}
