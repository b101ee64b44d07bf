/*
 * Creates the destination Taxes table and copies the account's taxes that have a SiteTaxes row for
 * the site, mixing account-level and site-level values.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class TaxPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "Taxes"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Taxes] (
  [TaxId] uniqueidentifier ROWGUIDCOL NOT NULL
, [Name] nvarchar(100) NOT NULL
, [TaxRate] numeric(18,6) NOT NULL
, [DisplaySeparately] bit NOT NULL
, [DisplayName] nvarchar(100) NULL
, [DisplayOrder] int NULL
, CONSTRAINT [PK_Taxes] PRIMARY KEY ([TaxId])
)";
            }
        }
        
        protected override string SELECT_SQL
        {
            get
            {
                // Name and DisplayOrder come from Taxes, while TaxRate, DisplaySeparately and
                // DisplayName come from SiteTaxes, so the site's settings win. Unlike in
                // MenuItemTaxPopulator, SiteTaxes.IsEnabled is not checked here.
                return @"
SELECT
    t.TaxId,
    t.Name,
    st.TaxRate,
    st.DisplaySeparately,
    st.DisplayName,
    t.DisplayOrder
FROM Taxes t
    INNER JOIN SiteTaxes st
        ON t.TaxId = st.TaxId
WHERE t.AccountId = @accountId
    AND st.SiteId = @siteId";
            }
        }
    }
}
