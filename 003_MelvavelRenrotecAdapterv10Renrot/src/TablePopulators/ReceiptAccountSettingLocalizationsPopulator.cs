/*
 * Defines the local table of per-language, account-level receipt marketing messages and the query
 * that fetches them for one account. Each row points at an AccountLanguages row through a foreign
 * key, so that table must be created first, as the DependsOn attribute states. The account filter
 * is also applied through that table.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Table populator for the ReceiptAccountSettingLocalizationsPopulator.
    /// It has dependencies on the AccountLanguage since it needs IDs from it.
    /// </summary>
    [DependsOn(typeof(AccountLanguagePopulator))]
    class ReceiptAccountSettingLocalizationsPopulator : TablePopulator
    {
        #region Properties

        protected override string DestinationTableName
        {
            get { return "ReceiptAccountSettingLocalizations"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // MarketingMessage is nullable, so a language with no message set is still a valid
                // row; only the id and the language link are required.
                return @"CREATE TABLE [ReceiptAccountSettingLocalizations](
                        [ReceiptAccountSettingLocalizationId] UNIQUEIDENTIFIER NOT NULL,
                        [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
                        [MarketingMessage] [nvarchar](4000) NULL,
                        CONSTRAINT [PK_ReceiptAccountSettingLocalizations] PRIMARY KEY ([ReceiptAccountSettingLocalizationId]),
                        CONSTRAINT [FK_ReceiptAccountSettingLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId])
                       )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The table has no account column of its own, so the inner join to
                // AccountLanguages is what restricts rows to @accountId. AccountLanguageId is
                // table-qualified because both joined tables carry it.
                return @"SELECT [ReceiptAccountSettingLocalizationId]
                          ,[tbl].[AccountLanguageId]
                          ,[MarketingMessage]
                          FROM [ReceiptAccountSettingLocalizations] [TBL]
                          INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
                          WHERE AL.AccountId = @accountId";
            }
        }
        #endregion
    }
}
