/*
 * Defines the MenuItemLocalizations table and the query that copies menu item translations. The
 * query limits rows both by account, through the AccountLanguages join on @accountId, and by site,
 * through @siteId. Both parameters are used, so the query needs an account and a site to run. Each
 * stored row must match an existing MenuItems row and an AccountLanguages row to satisfy the
 * foreign keys.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// There is one entry for each table that the foreign keys in CREATE_SQL reference.
    /// </summary>
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class MenuItemLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => "MenuItemLocalizations";

        #region DATA_ACCESS

        /// <summary>
        /// Name and Description are both NOT NULL, so a source row with a null in either would be
        /// rejected on insert.
        /// </summary>
        protected override string CREATE_SQL => @"CREATE TABLE [MenuItemLocalizations] (
                        [MenuItemLocalizationId] UNIQUEIDENTIFIER NOT NULL,
                        [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
                        [MenuItemId]             UNIQUEIDENTIFIER NOT NULL,
                        [Name]                   NVARCHAR (4000)   NOT NULL,
                        [Description]            NVARCHAR (4000)   NOT NULL,
                        CONSTRAINT [PK_MenuItemLocalizations] PRIMARY KEY ([MenuItemLocalizationId]),
                        CONSTRAINT [FK_MenuItemLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
                        CONSTRAINT [FK_MenuItemLocalizations_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems] ([MenuItemId])
                    )";

        /// <summary>
        /// Menu item translations for the account, kept to the menu items that MenuItemPopulator
        /// copies for this site through fnGetSiteMenuItems, so each row's MenuItemId is loaded.
        /// </summary>
        protected override string SELECT_SQL => @"SELECT [MenuItemLocalizationId]
                                ,[TBL].[AccountLanguageId]
                                ,[MenuItemId]
                                ,[Name]
                                ,[Description]
                                FROM [MenuItemLocalizations] [TBL]
                                INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
                                WHERE AL.AccountId = @accountId
                                AND TBL.MenuItemId IN (SELECT MenuItemId FROM dbo.fnGetSiteMenuItems(@siteId))";

        #endregion
    }
}
