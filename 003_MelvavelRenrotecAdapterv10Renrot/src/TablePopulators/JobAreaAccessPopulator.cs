/*
 * Declares the schema and the site-scoped source query for the job-to-area access link table,
 * where each row pairs a job with an area. The CREATE statement puts foreign keys on Areas and
 * Jobs, so both of those tables must already exist when it runs, which is what the two DependsOn
 * attributes name.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The JobArea populator. It handles the JobAreasAccess table.
    /// </summary>
    [DependsOn(typeof(AreaPopulator))]
    [DependsOn(typeof(JobPopulator))]
    internal class JobAreaAccessPopulator : TablePopulator
    {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName
        {
            get { return "JobAreasAccess"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [JobAreasAccess] (
    [JobAreasAccessId] uniqueidentifier NOT NULL,
    [JobId] uniqueidentifier NOT NULL,
    [AreaId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserJobAreasAccessId] PRIMARY KEY (JobAreasAccessId),
    CONSTRAINT [FK_JobAreasAccess_Areas] FOREIGN KEY([AreaId]) REFERENCES [Areas] ([AreaId]),
    CONSTRAINT [FK_JobAreasAccess_Jobs] FOREIGN KEY([JobId]) REFERENCES [Jobs] ([JobId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Inner joins drop any link whose job or area row is missing, and the AreaSites
                // join keeps only areas tied to @siteId; if AreaSites lists the same area under
                // that site twice, the link row comes back twice.
                return @"
SELECT 
	jaa.JobAreasAccessId,
	jaa.JobId,
	jaa.AreaId
FROM JobAreasAccess jaa
	INNER JOIN Jobs j
		ON jaa.JobId = j.JobId
	INNER JOIN Areas a
		ON jaa.AreaId = a.AreaId
	INNER JOIN AreaSites asi
		ON jaa.AreaId = asi.AreaId
WHERE asi.SiteId = @siteId";
            }
        }
    }
}
