/*
 * Defines MenuLocalizations and reads, for one account, the translated names and descriptions of
 * menus in every language the account has.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// MenuPopulator and AccountLanguagePopulator supply the Menus and AccountLanguages tables that
    /// the two foreign keys require.
    /// </summary>
    [DependsOn(typeof(MenuPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class MenuLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => "MenuLocalizations";

        #region DATA_ACCESS

        protected override string CREATE_SQL => @"CREATE TABLE [MenuLocalizations](
                            [MenuLocalizationId] UNIQUEIDENTIFIER NOT NULL,
                            [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
                            [MenuId]             UNIQUEIDENTIFIER NOT NULL,
                            [Name]                   NVARCHAR (4000)   NOT NULL,
                            [Description]            NVARCHAR (4000)   NOT NULL,
                            CONSTRAINT [PK_MenuLocalizations] PRIMARY KEY ([MenuLocalizationId]),
                            CONSTRAINT [FK_MenuLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
                            CONSTRAINT [FK_MenuLocalizations_Menus] FOREIGN KEY ([MenuId]) REFERENCES [Menus] ([MenuId])
                        )";

        /// <summary>
        /// Account scope comes only from the AccountLanguages join, and menus are not narrowed to a
        /// site here. Each returned MenuId must already be in the copied Menus table, or the
        /// foreign key rejects the row.
        /// </summary>
        protected override string SELECT_SQL => @"SELECT [MenuLocalizationId]
                          ,[TBL].[AccountLanguageId]
                          ,[MenuId]
                          ,[Name]
                          ,[Description]
                          FROM [MenuLocalizations] [TBL]
                          INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
                          WHERE AL.AccountId = @accountId";

        #endregion
    }
}
