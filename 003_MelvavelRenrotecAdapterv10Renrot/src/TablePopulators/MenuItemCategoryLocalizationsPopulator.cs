/*
 * Creates the MenuItemCategoryLocalizations table and reads translated names and descriptions of
 * menu item categories for all languages of one account.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The two foreign keys in CREATE_SQL point to MenuItemCategories and AccountLanguages, so the
    /// populators for those tables are listed here.
    /// </summary>
    [DependsOn(typeof(MenuItemCategoryPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class MenuItemCategoryLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => "MenuItemCategoryLocalizations";

        #region DATA_ACCESS

        protected override string CREATE_SQL =>
        @"CREATE TABLE [MenuItemCategoryLocalizations] (
    [MenuItemCategoryLocalizationId] UNIQUEIDENTIFIER NOT NULL,
    [AccountLanguageId]              UNIQUEIDENTIFIER NOT NULL,
    [MenuItemCategoryId]             UNIQUEIDENTIFIER NOT NULL,
    [Name]                           NVARCHAR (4000)   NOT NULL,
    [Description]                    NVARCHAR (4000)   NOT NULL,
    CONSTRAINT [PK_MenuItemCategoryLocalizations] PRIMARY KEY ([MenuItemCategoryLocalizationId]),
    CONSTRAINT [FK_MenuItemCategoryLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
    CONSTRAINT [FK_MenuItemCategoryLocalizations_MenuItemCategories] FOREIGN KEY ([MenuItemCategoryId]) REFERENCES [MenuItemCategories] ([MenuItemCategoryId])
)";

        protected override string SELECT_SQL => @"SELECT [MenuItemCategoryLocalizationId]
      ,[TBL].[AccountLanguageId]
      ,[MenuItemCategoryId]
      ,[Name]
      ,[Description]
          FROM [MenuItemCategoryLocalizations] [TBL]
          INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
          WHERE AL.AccountId = @accountId";

        #endregion
    }
}
