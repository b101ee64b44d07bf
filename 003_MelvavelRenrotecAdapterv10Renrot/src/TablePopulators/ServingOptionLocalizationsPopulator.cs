/*
 * Defines the local table of per-language names and descriptions for serving options and the query
 * that loads them for one account. Rows carry foreign keys to both AccountLanguages and
 * ServingOptions, so those tables must already exist when the CREATE statement runs; the two
 * DependsOn attributes name their populators for that reason.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Table populator for the ServingOptionLocalization.
    /// It has dependencies on the ServingOption since it needs IDs from it.
    /// It has dependencies on the AccountLanguage since it needs IDs from it.
    /// </summary>
    [DependsOn(typeof(ServingOptionPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class ServingOptionLocalizationsPopulator : TablePopulator
    {
        #region Properties

        protected override string DestinationTableName
        {
            get { return "ServingOptionLocalizations"; ; }
        }

        protected override string CREATE_SQL
        {
            get 
            {
                // Both text columns are NOT NULL, so a serving option localization needs a name
                // and a description to be stored here. The language and serving option links must
                // each match an existing parent row.
                return @"CREATE TABLE [ServingOptionLocalizations](
                            [ServingOptionLocalizationId] UNIQUEIDENTIFIER NOT NULL,
                            [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
                            [ServingoptionId]             UNIQUEIDENTIFIER NOT NULL,
                            [Name]                   NVARCHAR (4000)   NOT NULL,
                            [Description]            NVARCHAR (4000)   NOT NULL,
                            CONSTRAINT [PK_ServingOptionLocalizations] PRIMARY KEY ([ServingOptionLocalizationId]),
                            CONSTRAINT [FK_ServingOptionLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
                            CONSTRAINT [FK_ServingOptionLocalizations_ServingOptions] FOREIGN KEY ([ServingOptionId]) REFERENCES [ServingOptions] ([ServingOptionId])
                        )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The localization table has no account column, so the inner join to
                // AccountLanguages is what limits rows to @accountId. No site parameter is used,
                // so all of the account's serving option localizations come back for every site.
                return @"SELECT [ServingOptionLocalizationId]
                          ,[TBL].[AccountLanguageId]
                          ,[ServingoptionId]
                          ,[Name]
                          ,[Description]
                           FROM [ServingOptionLocalizations] [TBL]
                           INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
                           WHERE AL.AccountId = @accountId";
            }
        }
        #endregion
    }
}
