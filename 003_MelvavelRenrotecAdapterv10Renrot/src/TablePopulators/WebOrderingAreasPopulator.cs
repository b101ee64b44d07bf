/*
 * Copies the web-ordering areas of one site. DestinationTableName names the table, CREATE_SQL
 * defines it with foreign keys to Sites and Areas, and SELECT_SQL reads the source rows for
 * @siteId. The DependsOn attributes name the populators of those two referenced tables.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Web-ordering areas for one site. Needs Sites and Areas loaded first because of the foreign
    /// keys.
    /// </summary>
    [DependsOn(typeof(SitePopulator))]
    [DependsOn(typeof(AreaPopulator))]
    class WebOrderingAreasPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "WebOrderingAreas";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // Both foreign keys reject an insert whose SiteId or AreaId has no row in the
                // destination Sites or Areas, so those tables must already hold the rows.
                return @"
                    CREATE TABLE [WebOrderingAreas] (
                        [WebOrderingAreaId] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
	                    [SiteId] UNIQUEIDENTIFIER NOT NULL, 
                        [AreaId] UNIQUEIDENTIFIER NOT NULL,
	                    [IsDefault] BIT NOT NULL DEFAULT 0,
                        CONSTRAINT [FK_WebOrderingAreas_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId]), 
                        CONSTRAINT [FK_WebOrderingAreas_Areas] FOREIGN KEY ([AreaId]) REFERENCES [Areas]([AreaId])
                    )";
            }
        }

        /// <summary>
        /// The selected columns come in the table's column order, and IsDefault is always supplied
        /// by this query, so its column default of 0 does not come into play.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                // As for WebOrderingPaymentOptions, NEWID() gives every copied row a fresh key on
                // each run.
                return @"
                    SELECT
                        NEWID() WebOrderingAreaId,
                        woa.SiteId,
                        woa.AreaId,
                        woa.IsDefault
                    FROM WebOrderingAreas woa
                    WHERE woa.SiteId = @siteId";
            }
        }
    }
}
