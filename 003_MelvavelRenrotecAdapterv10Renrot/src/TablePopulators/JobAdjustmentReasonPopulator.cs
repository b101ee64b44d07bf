/*
 * Copies the links between jobs and adjustment reasons for one site into a JobAdjustmentReasons
 * table that holds only the two foreign keys, with no primary key.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(JobPopulator))]
    [DependsOn(typeof(AdjustmentReasonPopulator))]
    class JobAdjustmentReasonPopulator : TablePopulator
    {
        protected override string DestinationTableName => "JobAdjustmentReasons";

        protected override string CREATE_SQL => @"
                    CREATE TABLE [JobAdjustmentReasons]
                    (
                        [JobId] UNIQUEIDENTIFIER NOT NULL, 
                        [AdjustmentReasonId] UNIQUEIDENTIFIER NOT NULL,
                        CONSTRAINT [FK_JobAdjustmentReasonInclusions_Jobs] FOREIGN KEY ([JobId]) REFERENCES [Jobs]([JobId]), 
                        CONSTRAINT [FK_JobAdjustmentReasonInclusions_AdjustmentReasons] FOREIGN KEY ([AdjustmentReasonId]) REFERENCES [AdjustmentReasons]([AdjustmentReasonId])
                    )
                ";

        /// <summary>
        /// Reaches the site through JobAreasAccess and AreaSites. A job reachable through several
        /// areas of the site would yield repeated pairs, which DISTINCT collapses; for example, one
        /// job linked to one reason through two areas of the site gives one row, not two.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT DISTINCT
    jar.JobId,
    jar.AdjustmentReasonId
FROM JobAdjustmentReasonInclusions jar
    INNER JOIN JobAreasAccess jaa
        ON jar.JobId = jaa.JobId
    INNER JOIN AreaSites asi
        ON jaa.AreaId = asi.AreaId
WHERE asi.SiteId = @siteId";
    }
}
