/*
 * Copies, for one site, the delivery platforms that take Chowly web orders. CREATE_SQL defines the
 * table with foreign keys to Sites, DeliveryPlatforms, Areas and PaymentOptions, and SELECT_SQL
 * reads the source rows for @siteId. The four DependsOn attributes name the populators of exactly
 * those four referenced tables.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The delivery platforms a site takes Chowly web orders from, each with the area and payment
    /// option its orders use. Every table named by a foreign key is filled first.
    /// </summary>
    [DependsOn(typeof(SitePopulator))]
    [DependsOn(typeof(DeliveryPlatformPopulator))]
    [DependsOn(typeof(AreaPopulator))]
    [DependsOn(typeof(PaymentOptionPopulator))]
    class WebOrderingChowlyDeliveryPlatformPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "WebOrderingChowlyDeliveryPlatforms";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // SiteId and DeliveryPlatformId are required, while AreaId and PaymentOptionId may
                // be NULL. SQL skips the foreign-key check for a NULL value, so a platform with no
                // area or payment option set still copies with no matching row needed.
                return @"
                    CREATE TABLE [WebOrderingChowlyDeliveryPlatforms] (
                        [WebOrderingChowlyDeliveryPlatformId] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
	                    [SiteId] UNIQUEIDENTIFIER NOT NULL, 
                        [DeliveryPlatformId] UNIQUEIDENTIFIER NOT NULL,
                        [AreaId] UNIQUEIDENTIFIER NULL,
                        [PaymentOptionId] UNIQUEIDENTIFIER NULL,
                        CONSTRAINT [FK_WebOrderingChowlyDeliveryPlatforms_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId]), 
                        CONSTRAINT [FK_WebOrderingChowlyDeliveryPlatforms_DeliveryPlatforms] FOREIGN KEY ([DeliveryPlatformId]) REFERENCES [DeliveryPlatforms]([DeliveryPlatformId]),
                        CONSTRAINT [FK_WebOrderingChowlyDeliveryPlatforms_Areas] FOREIGN KEY ([AreaId]) REFERENCES [Areas]([AreaId]),
                        CONSTRAINT [FK_WebOrderingChowlyDeliveryPlatforms_PaymentOptions] FOREIGN KEY ([PaymentOptionId]) REFERENCES [PaymentOptions]([PaymentOptionId])
                    )";
            }
        }

        /// <summary>
        /// Only SiteId filters the rows. The platform, area and payment option ids are copied
        /// unchanged, so an insert fails if any non-null one has no matching row in the destination
        /// table it references.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                // As for WebOrderingPaymentOptions, NEWID() gives every copied row a fresh key on
                // each run.
                return @"
                    SELECT
                        NEWID() WebOrderingChowlyDeliveryPlatformId,
                        wocdp.SiteId,
                        wocdp.DeliveryPlatformId,
                        wocdp.AreaId,
                        wocdp.PaymentOptionId
                    FROM WebOrderingChowlyDeliveryPlatforms wocdp
                    WHERE wocdp.SiteId = @siteId";
            }
        }
    }
}
