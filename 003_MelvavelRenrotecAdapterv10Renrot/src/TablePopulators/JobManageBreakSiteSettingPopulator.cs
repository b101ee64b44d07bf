/*
 * Copies a site's JobManageBreakSiteSettings rows, which pair jobs with that site, into a table
 * with foreign keys to Jobs and Sites.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Both foreign keys in CREATE_SQL need their tables to exist first, so JobPopulator and
    /// SitePopulator are listed.
    /// </summary>
    [DependsOn(typeof(JobPopulator))]
    [DependsOn(typeof(SitePopulator))]
    class JobManageBreakSiteSettingPopulator : TablePopulator
    {
        protected override string DestinationTableName => "JobManageBreakSiteSettings";

        protected override string CREATE_SQL => @"
                    CREATE TABLE [JobManageBreakSiteSettings]
                    (
                        [JobManageBreakSiteSettingId] UNIQUEIDENTIFIER NOT NULL,
                        [JobId] UNIQUEIDENTIFIER NOT NULL, 
                        [SiteId] UNIQUEIDENTIFIER NOT NULL,
                        CONSTRAINT [PK_JobManageBreakSiteSettingId] PRIMARY KEY ([JobManageBreakSiteSettingId]),
                        CONSTRAINT [FK_JobManageBreakSiteSettings_Jobs] FOREIGN KEY ([JobId]) REFERENCES [Jobs]([JobId]), 
                        CONSTRAINT [FK_JobManageBreakSiteSettings_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId])
                    )
                ";

        /// <summary>
        /// The id comes from newid() in the query rather than from the source, so every returned
        /// row gets a fresh GUID. Running the copy again gives different ids for the same job and
        /// site pair.
        /// </summary>
        protected override string SELECT_SQL => @"
                    SELECT
                        newid() JobManageBreakSiteSettingId,
                        JobId, 
                        SiteId         
                    FROM JobManageBreakSiteSettings 
                    WHERE SiteId = @siteId";
    }
}
