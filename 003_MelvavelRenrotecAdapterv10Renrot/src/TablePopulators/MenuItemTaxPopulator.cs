/*
 * Builds the destination MenuItemTaxes table and selects the menu item tax links that apply at one
 * site, keeping the ids from the source rows.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(TaxPopulator))]
    [DependsOn(typeof(MenuItemPopulator))]
    class MenuItemTaxPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "MenuItemTaxes"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MenuItemTaxes] (
  [MenuItemTaxId] uniqueidentifier ROWGUIDCOL NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, [TaxId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_MenuItemTaxes] PRIMARY KEY ([MenuItemTaxId])
, CONSTRAINT [FK_MenuItemTaxes_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_MenuItemTaxes_Taxes] FOREIGN KEY ([TaxId]) REFERENCES [Taxes]([TaxId])
)";
            }
        }
        
        protected override string SELECT_SQL
        {
            get
            {
                // The inner join on SiteTaxes keeps only taxes enabled at @siteId. The LEFT JOIN
                // plus the IS NULL test drops any pair that has a matching exception. For example,
                // with tax T enabled at site S, item A is left out if it has an exception row for
                // A, S and T, while item B without one is kept.
                return @"
SELECT
    mit.MenuItemTaxId,
    mit.MenuItemId,
    mit.TaxId
FROM MenuItemTaxes mit
    INNER JOIN SiteTaxes st
        ON mit.TaxId = st.TaxId
        AND st.IsEnabled = 1
    INNER JOIN MenuItems mi
        ON mit.MenuItemId = mi.MenuItemId
    LEFT JOIN MenuItemSiteTaxExceptions miste
        ON (
            miste.MenuItemId = mi.MenuItemId
            AND miste.SiteId = st.SiteId
            AND miste.TaxId = st.TaxId
            )
WHERE st.SiteId = @siteId
  AND miste.MenuItemSiteTaxExceptionId IS NULL";
            }
        }
    }
}
