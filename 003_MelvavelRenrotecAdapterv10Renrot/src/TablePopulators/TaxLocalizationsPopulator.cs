/*
 * Creates the TaxLocalizations table, which holds per-language tax names, and copies the names for
 * taxes used at one site in the languages of one account. Its foreign keys require the Taxes and
 * AccountLanguages tables, which the DependsOn attributes name by their populators.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    /// <summary>
    /// Each foreign key in the create statement refers to a table built by one of these populators.
    /// </summary>
    [DependsOn(typeof(TaxPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    internal class TaxLocalizationsPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "TaxLocalizations"; }
        }
        /// <summary>
        /// Name is limited to 100 characters. Both foreign keys must be satisfied by rows already
        /// loaded into Taxes and AccountLanguages.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"CREATE TABLE [TaxLocalizations](
                            [TaxLocalizationId] UNIQUEIDENTIFIER NOT NULL,
                            [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
                            [TaxId]             UNIQUEIDENTIFIER NOT NULL,
                            [Name]                   NVARCHAR (100)   NOT NULL,
                            CONSTRAINT [PK_TaxLocalizations] PRIMARY KEY ([TaxLocalizationId]),
                            CONSTRAINT [FK_TaxLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
                            CONSTRAINT [FK_TaxLocalizations_Taxes] FOREIGN KEY ([TaxId]) REFERENCES [Taxes] ([TaxId])
                        )";
            }
        }

        protected override string SELECT_SQL {
            get {
                return @"SELECT [TaxLocalizationId]
                          ,[TBL].[AccountLanguageId]
                          ,[TBL].[TaxId]
                          ,[Name]
                          FROM [TaxLocalizations] [TBL]
                            INNER JOIN SiteTaxes st
                                    ON TBL.TaxId = st.TaxId
                          INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
                          WHERE AL.AccountId = @accountId AND st.SiteId = @siteId";
            }
        }
    }
}
