/*
 * Copies the rows for the @siteId site into a local table whose schema mirrors the three selected
 * columns. The two DependsOn attributes make DependencyCalculator place it after the payment
 * option and site populators.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The payment options switched off at this site. PaymentOptions and Sites must be filled
    /// first for the foreign keys.
    /// </summary>
    [DependsOn(typeof(PaymentOptionPopulator))]
    [DependsOn(typeof(SitePopulator))]
    internal class PaymentOptionInActiveSitePopulator : TablePopulator
    {
        protected override string DestinationTableName => "PaymentOptionInActiveSites";

        /// <summary>
        /// The key is an int, and nothing here limits a payment option to one row per site.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [PaymentOptionInActiveSites] (
  [PaymentOptionInActiveSiteId] int NOT NULL
, [PaymentOptionId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_PaymentOptionInActiveSites] PRIMARY KEY ([PaymentOptionInActiveSiteId])
, CONSTRAINT [FK_PaymentOptionInActiveSites_PaymentOptions] FOREIGN KEY ([PaymentOptionId]) REFERENCES [PaymentOptions]([PaymentOptionId])
, CONSTRAINT [FK_PaymentOptionInActiveSites_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId])
)";

        protected override string SELECT_SQL => @"
SELECT
    PaymentOptionInActiveSiteId,
    PaymentOptionId,
    SiteId
FROM PaymentOptionInActiveSites
WHERE SiteId = @siteId";
    }
}
