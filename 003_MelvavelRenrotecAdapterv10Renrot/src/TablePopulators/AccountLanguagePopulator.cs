/*
 * Defines the AccountLanguages table and the query that reads one account's language rows into it.
 * The localization populators reference this table through AccountLanguageId.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    //This table is not dependent on any other tables.
    class AccountLanguagePopulator : TablePopulator
    {
        protected override string DestinationTableName => "AccountLanguages";

        #region DATA_ACCESS

        protected override string CREATE_SQL => @"CREATE TABLE [AccountLanguages] (
                        [AccountLanguageId] UNIQUEIDENTIFIER NOT NULL,
                        [Language]          NVARCHAR (100)   NOT NULL,
                        [LanguageCultureName] NVARCHAR (4000) NULL,
                        CONSTRAINT [PK_LanguageAccounts] PRIMARY KEY ([AccountLanguageId])
                    )";

        /// <summary>
        /// AccountId is used only as a filter and is not selected. This matches the created table,
        /// which has no AccountId column.
        /// </summary>
        protected override string SELECT_SQL => @" SELECT 
                            [AccountLanguageId]
                           ,[Language] 
                           ,[LanguageCultureName]
                            FROM AccountLanguages 
                            WHERE AccountId = @accountId";

        #endregion
    }
}
