/*
 * Copies the links between menus and taxes, keyed by the MenuId and TaxId pair, keeping only taxes
 * that are enabled at one site.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(TaxPopulator))]
    [DependsOn(typeof(MenuPopulator))]
    class MenuTaxPopulator : TablePopulator
    {
        protected override string DestinationTableName => "MenuTaxes";
        protected override string CREATE_SQL => @"
CREATE TABLE [MenuTaxes] (
  [MenuId] uniqueidentifier NOT NULL
, [TaxId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_MenuTaxes] PRIMARY KEY ([MenuId], [TaxId])
, CONSTRAINT [FK_MenuTaxes_Menus] FOREIGN KEY ([MenuId]) REFERENCES [Menus]([MenuId])
, CONSTRAINT [FK_MenuTaxes_Taxes] FOREIGN KEY ([TaxId]) REFERENCES [Taxes]([TaxId])
)";

        protected override string SELECT_SQL => @"
SELECT
    mt.MenuId,
    mt.TaxId
FROM MenuTaxes mt
    INNER JOIN SiteTaxes st
        ON mt.TaxId = st.TaxId
        AND st.IsEnabled = 1
    INNER JOIN Menus m
        ON mt.MenuId = m.MenuId
WHERE st.SiteId = @siteId";
    }
}
