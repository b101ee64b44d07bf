/*
 * Defines the local table of per-language site names and postal address fields and the query that
 * reads them for one account and site. Its foreign key targets AccountLanguages, so that table
 * must be created before this one. The DependsOn attributes list both the site populator and the
 * account language populator.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(SitePopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class SiteLocalizationsPopulator : TablePopulator
    {
        #region Properties

        protected override string DestinationTableName
        {
            get { return "SiteLocalizations"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // Every descriptive column is nullable and capped at 50 characters, so a language
                // may carry only part of an address, or just a name. Only the id and
                // AccountLanguageId are required.
                return @"CREATE TABLE [SiteLocalizations](
                        [SiteLocalizationId]     UNIQUEIDENTIFIER NOT NULL,
                        [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
                        [Name]                   NVARCHAR (50)    NULL,
	                    [Address1]               NVARCHAR (50)    NULL,
	                    [Address2]               NVARCHAR (50)    NULL,
	                    [City]                   NVARCHAR (50)    NULL,
	                    [State]                  NVARCHAR (50)    NULL,
	                    [Zip]                    NVARCHAR (50)    NULL,
	                    [CountryCode]            NVARCHAR (50)    NULL,
                        CONSTRAINT [PK_SiteLocalizations] PRIMARY KEY ([SiteLocalizationId]),
                        CONSTRAINT [FK_SiteLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId])
                                           )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Both @accountId and @siteId must be supplied: the AccountLanguages join limits
                // rows to the account's languages, and the SiteId test on the localization table
                // limits them to one site. The result is at most one set of address texts per
                // language for that site.
                return @"SELECT [SiteLocalizationId]
                                  ,[tbl].[AccountLanguageId]
                                  ,[Name]
                                  ,[Address1]
                                  ,[Address2]
                                  ,[City]
                                  ,[State]
                                  ,[Zip]
                                  ,[CountryCode]
                                  FROM [SiteLocalizations] [TBL]
                                  INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
                                  WHERE AL.AccountId = @accountId AND [TBL].SiteId = @siteId";
            }
        }

        #endregion
    }
}
