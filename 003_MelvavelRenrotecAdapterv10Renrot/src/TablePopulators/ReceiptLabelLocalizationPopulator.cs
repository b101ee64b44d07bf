/*
 * Defines the local table of per-language receipt label texts keyed by an AppId string, together
 * with the query that fetches an account's labels. The foreign key to AccountLanguages means that
 * table must exist before the CREATE statement runs, which matches the DependsOn attribute.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Table populator for the ReceiptLabelLocalization.
    /// It has dependencies on the AccountLanguage since it needs IDs from it.
    /// </summary>
    [DependsOn(typeof(AccountLanguagePopulator))]
    class ReceiptLabelLocalizationPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "ReceiptLabelLocalizations"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [ReceiptLabelLocalizations]
(
    [ReceiptLabelLocalizationId] UNIQUEIDENTIFIER NOT NULL,
    [AppId] nvarchar(500)              NOT NULL,
    [Localization]             nvarchar(4000)     NULL,
    [AccountLanguageId] UNIQUEIDENTIFIER NOT NULL,
    CONSTRAINT [PK_ReceiptLabelLocalizations] PRIMARY KEY ([ReceiptLabelLocalizationId]),
    CONSTRAINT [FK_ReceiptLabelLocalizations_LanguageAccounts] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Labels with no text are skipped by the IS NOT NULL test, so only localized
                // labels are read even though the destination Localization column allows NULL. The
                // join to AccountLanguages supplies the @accountId filter, since the label table
                // holds no account column.
                return @"
            SELECT 
            R.ReceiptlabelLocalizationId, 
            R.AppId, 
            R.Localization, 
            R.AccountLanguageId  FROM 
            [ReceiptLabelLocalizations] R
            JOIN AccountLanguages AL ON R.AccountLanguageId = Al.AccountLanguageId
            WHERE AL.AccountId = @accountId AND R.Localization IS NOT NULL";
            }
        }
    }
}
