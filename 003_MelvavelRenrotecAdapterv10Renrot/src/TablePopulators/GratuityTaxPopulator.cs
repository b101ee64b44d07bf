/*
 * Defines the destination GratuityTax table, which pairs gratuity ids with tax ids under foreign
 * keys to Gratuities and Taxes. It also supplies the source query that picks those pairs for one
 * account and site.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(TaxPopulator))]
    [DependsOn(typeof(GratuityPopulator))]
    class GratuityTaxPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "GratuityTax"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [GratuityTax] (
  [GratuityId] uniqueidentifier NOT NULL
, [TaxId] uniqueidentifier NOT NULL
, CONSTRAINT [FK_GratuityTax_Gratuity] FOREIGN KEY ([GratuityId]) REFERENCES [Gratuities]([GratuityId])
, CONSTRAINT [FK_GratuityTax_Taxes] FOREIGN KEY ([TaxId]) REFERENCES [Taxes]([TaxId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // A pair is kept only when its gratuity belongs to @accountId and its tax has a
                // SiteTaxes row for @siteId. The table has no primary key, so a pair returned
                // twice is stored twice.
                return @"
SELECT gt.GratuityId,
		gt.TaxId
FROM GratuityTax gt
	INNER JOIN Gratuities g
		ON gt.GratuityId = g.GratuityId
	INNER JOIN Taxes t
		ON gt.TaxId = t.TaxId
	INNER JOIN SiteTaxes st
		on st.TaxId = t.TaxId
WHERE g.AccountId = @accountId
	AND st.SiteId = @siteId";
            }
        }
    }
}
