/*
 * Defines the local table of per-language names and descriptions for serving option categories and
 * the query that loads them for one account. Each row has two foreign keys, one to
 * AccountLanguages and one to ServingOptionCategories, so both of those tables must be created
 * first, which the two DependsOn attributes declare.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Table populator for the ServingOptionCategoryLocalization.
    /// It has dependencies on the ServingOptionCategory since it needs IDs from it.
    /// It has dependencies on the AccountLanguage since it needs IDs from it.
    /// </summary>
    [DependsOn(typeof(ServingOptionCategoryPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class ServingOptionCategoryLocalizationsPopulator : TablePopulator
    {
        #region Properties

        protected override string DestinationTableName
        {
            get { return "ServingOptionCategoryLocalizations"; ; }
        }

        protected override string CREATE_SQL
        {
            get 
            {
                // Name and Description are both NOT NULL, so this table rejects a localization row
                // that lacks either one, even though nvarchar(4000) leaves ample room for long
                // text.
                return @"CREATE TABLE [ServingOptionCategoryLocalizations](
                            [ServingOptionCategoryLocalizationId] UNIQUEIDENTIFIER NOT NULL,
                            [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
                            [ServingoptionCategoryId]             UNIQUEIDENTIFIER NOT NULL,
                            [Name]                   NVARCHAR (4000)   NOT NULL,
                            [Description]            NVARCHAR (4000)   NOT NULL,
                            CONSTRAINT [PK_ServingOptionCategoryLocalizations] PRIMARY KEY ([ServingOptionCategoryLocalizationId] ),
                            CONSTRAINT [FK_ServingOptionCategoryLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
                            CONSTRAINT [FK_ServingOptionCategoryLocalizations_ServingOptionCategories] FOREIGN KEY ([ServingOptionCategoryId]) REFERENCES [ServingOptionCategories] ([ServingOptionCategoryId])
                        )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Only the AccountLanguages join scopes the rows, to @accountId. There is no site
                // filter, so every category localization for the account's languages is read,
                // whichever site uses the category.
                return @"SELECT [ServingOptionCategoryLocalizationId]
      ,[TBL].[AccountLanguageId]
      ,[ServingoptionCategoryId]
      ,[Name]
      ,[Description]
  FROM [ServingOptionCategoryLocalizations] [TBL]
  INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
  WHERE AL.AccountId = @accountId";
            }
        }
        #endregion
    }
}
