/*
 * Defines the ProgramQualifiers table, which links programs to qualifiers. It is filled with the
 * links for active programs at one site and account whose card processor is the site's loyalty or
 * gift card engine.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ProgramPopulator))]
    [DependsOn(typeof(QualifierPopulator))]
    internal class ProgramQualifierPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "ProgramQualifiers"; } }

        /// <summary>
        /// The foreign keys require Programs and Qualifiers to exist first.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [ProgramQualifiers] (
  [ProgramQualifierId] uniqueidentifier NOT NULL
, [ProgramId] uniqueidentifier NOT NULL
, [QualifierId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_ProgramQualifiers] PRIMARY KEY ([ProgramQualifierId])
, CONSTRAINT [FK_ProgramQualifiers_Programs] FOREIGN KEY ([ProgramId]) REFERENCES [Programs]([ProgramId])
, CONSTRAINT [FK_ProgramQualifiers_Qualifiers] FOREIGN KEY ([QualifierId]) REFERENCES [Qualifiers]([QualifierId])

)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    pq.ProgramQualifierId,
    pq.ProgramId,
    pq.QualifierId
FROM ProgramQualifiers pq
    INNER JOIN Programs p
        ON pq.ProgramId = p.ProgramId
            INNER JOIN PaymentSiteSettings ps
                ON ps.SiteId = p.SiteId AND (ps.LoyaltyCardProcessorEngine = p.CardProcessor OR ps.GiftCardProcessorEngine = p.CardProcessor)
WHERE p.AccountId = @accountId
AND p.SiteId = @siteId AND p.IsActive = 1";
            }
        }
    }
}
