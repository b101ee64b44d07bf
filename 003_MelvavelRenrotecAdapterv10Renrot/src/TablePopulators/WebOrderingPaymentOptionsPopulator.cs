/*
 * Copies the payment options offered for web ordering at one site into a WebOrderingPaymentOptions
 * table, with a flag that marks the default option. The DependsOn attributes match the foreign
 * keys to Sites and PaymentOptions.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(SitePopulator))]
    [DependsOn(typeof(PaymentOptionPopulator))]
    class WebOrderingPaymentOptionsPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "WebOrderingPaymentOptions";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // IsDefault defaults to 0. No constraint limits a site to one default option.
                return @"
                    CREATE TABLE [WebOrderingPaymentOptions] (
                        [WebOrderingPaymentOptionId] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
	                    [SiteId] UNIQUEIDENTIFIER NOT NULL, 
                        [PaymentOptionId] UNIQUEIDENTIFIER NOT NULL,
	                    [IsDefault] BIT NOT NULL DEFAULT 0,
                        CONSTRAINT [FK_WebOrderingPaymentOptions_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId]), 
                        CONSTRAINT [FK_WebOrderingPaymentOptions_PaymentOptions] FOREIGN KEY ([PaymentOptionId]) REFERENCES [PaymentOptions]([PaymentOptionId])
                    )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // NEWID() generates a new id for every row on every run, so the copied ids never
                // match the source ids or the ids from an earlier copy. The site and payment
                // option ids are copied unchanged.
                return @"
                    SELECT
                        NEWID() WebOrderingPaymentOptionId,
                        wopo.SiteId,
                        wopo.PaymentOptionId,
                        wopo.IsDefault
                    FROM WebOrderingPaymentOptions wopo
                    WHERE wopo.SiteId = @siteId";
            }
        }
    }
}
