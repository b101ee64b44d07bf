/*
 * Defines PaymentOptionLocalizations and the query that reads translated names and descriptions of
 * payment options for every language of one account.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The foreign keys in CREATE_SQL reference PaymentOptions and AccountLanguages, so both
    /// populators are listed.
    /// </summary>
    [DependsOn(typeof(PaymentOptionPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class PaymentOptionLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => "PaymentOptionLocalizations";

        #region DATA_ACCESS

        /// <summary>
        /// Each row needs a matching PaymentOptions row and AccountLanguages row to satisfy its
        /// foreign keys. Both text columns are NOT NULL.
        /// </summary>
        protected override string CREATE_SQL =>
@"CREATE TABLE [PaymentOptionLocalizations](
                            [PaymentOptionLocalizationId] UNIQUEIDENTIFIER NOT NULL,
                            [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
                            [PaymentOptionId]             UNIQUEIDENTIFIER NOT NULL,
                            [Name]                   NVARCHAR (4000)   NOT NULL,
                            [Description]            NVARCHAR (4000)   NOT NULL,
                            CONSTRAINT [PK_PaymentOptionLocalizations] PRIMARY KEY ([PaymentOptionLocalizationId]),
                            CONSTRAINT [FK_PaymentOptionLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
                            CONSTRAINT [FK_PaymentOptionLocalizations_PaymentOptions] FOREIGN KEY ([PaymentOptionId]) REFERENCES [PaymentOptions] ([PaymentOptionId])
                                )";

        /// <summary>
        /// No site filter is applied, so every payment option translation of the account is read.
        /// For example, two languages and three translated options give up to six rows.
        /// </summary>
        protected override string SELECT_SQL => @"SELECT [PaymentOptionLocalizationId]
                          ,[tbl].[AccountLanguageId]
                          ,[PaymentOptionId]
                          ,[Name]
                          ,[Description]
                          FROM [PaymentOptionLocalizations] [TBL]
                          INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
                          WHERE AL.AccountId = @accountId";

        #endregion
    }
}
