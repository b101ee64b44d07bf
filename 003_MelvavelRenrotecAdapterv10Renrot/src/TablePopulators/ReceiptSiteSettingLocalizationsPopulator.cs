/*
 * Defines the local table of per-language receipt texts for a site (marketing, footer, gift card,
 * gratuity and email subject messages) and the query that reads them for one account and site.
 * Rows reference AccountLanguages through a foreign key, so that table has to be created first, as
 * the DependsOn attribute declares. The query needs both @accountId and @siteId to be supplied.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Table populator for the ReceiptSiteSettingLocalizations.
    /// It has dependencies on the AccountLanguage since it needs IDs from it.
    /// </summary>
    [DependsOn(typeof(AccountLanguagePopulator))]
    class ReceiptSiteSettingLocalizationsPopulator : TablePopulator
    {
        #region Properties

        protected override string DestinationTableName
        {
            get { return "ReceiptSiteSettingLocalizations"; }
        }

        protected override string CREATE_SQL
        {
            get 
            {
                // Every text column is a nullable nvarchar(4000), so a language may leave any
                // message unset. Only the localization id and AccountLanguageId are required, and
                // AccountLanguageId must match an existing AccountLanguages row.
                return @"CREATE TABLE [ReceiptSiteSettingLocalizations](
                            [ReceiptSiteSettingLocalizationId] UNIQUEIDENTIFIER NOT NULL,
                            [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
	                        [CardHolderPayAgreement] [nvarchar](4000) NULL,
                            [MarketingMessage1] [nvarchar](4000) NULL,
	                        [MarketingMessage2] [nvarchar](4000) NULL,
	                        [MarketingMessage3] [nvarchar](4000) NULL,
	                        [MarketingMessage4] [nvarchar](4000) NULL,
	                        [GiftCardReceiptFooter] [nvarchar](4000) NULL,
	                        [ReceiptFooter] [nvarchar](4000) NULL,
	                        [EmailReceiptSubject] [nvarchar](4000) NULL,
                            [SuggestedGratuityDisplayName] NVARCHAR(4000) NULL,
                            [FooterMessage1] [nvarchar](4000) NULL,
	                        [FooterMessage2] [nvarchar](4000) NULL,
	                        [FooterMessage3] [nvarchar](4000) NULL,
	                        [FooterMessage4] [nvarchar](4000) NULL,
                            CONSTRAINT [PK_ReceiptSiteSettingLocalizations] PRIMARY KEY ([ReceiptSiteSettingLocalizationId]),
                            CONSTRAINT [FK_ReceiptSiteSettingLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId])
                        )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The select lists FooterMessage1-4 before GiftCardReceiptFooter, ReceiptFooter,
                // EmailReceiptSubject and SuggestedGratuityDisplayName, the reverse of the CREATE
                // order, so the two column orders do not line up position by position. The
                // AccountLanguages join narrows rows to @accountId, and the SiteId test narrows
                // them further to @siteId.
                return @"SELECT [ReceiptSiteSettingLocalizationId]
                          ,[tbl].[AccountLanguageId]
                          ,[CardHolderPayAgreement]
                          ,[MarketingMessage1]
                          ,[MarketingMessage2]
                          ,[MarketingMessage3]
                          ,[MarketingMessage4]
                          ,[FooterMessage1]
                          ,[FooterMessage2]
                          ,[FooterMessage3]
                          ,[FooterMessage4]
                          ,[GiftCardReceiptFooter]
                          ,[ReceiptFooter]
                          ,[EmailReceiptSubject]
                          ,[SuggestedGratuityDisplayName]
                      FROM [ReceiptSiteSettingLocalizations] [TBL]
                      INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId 
                      WHERE AL.AccountId = @accountId AND [TBL].[SiteId] = @siteId";
            }
        }
        #endregion
    }
}
