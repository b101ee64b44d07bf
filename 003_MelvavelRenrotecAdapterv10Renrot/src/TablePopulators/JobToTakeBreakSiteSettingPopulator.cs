/*
 * Copies a site's JobToTakeBreakSiteSettings rows, which pair jobs with that site, into a table
 * with foreign keys to Jobs and Sites.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// JobPopulator and SitePopulator are listed because CREATE_SQL references the Jobs and Sites
    /// tables, and a foreign key cannot be declared before its target table exists.
    /// </summary>
    [DependsOn(typeof(JobPopulator))]
    [DependsOn(typeof(SitePopulator))]
    class JobToTakeBreakSiteSettingPopulator : TablePopulator
    {
        protected override string DestinationTableName => "JobToTakeBreakSiteSettings";

        protected override string CREATE_SQL => @"
                    CREATE TABLE [JobToTakeBreakSiteSettings]
                    (
                        [JobToTakeBreakSiteSettingId] UNIQUEIDENTIFIER NOT NULL,
                        [JobId] UNIQUEIDENTIFIER NOT NULL, 
                        [SiteId] UNIQUEIDENTIFIER NOT NULL,
                        CONSTRAINT [PK_JobToTakeBreakSiteSettingId] PRIMARY KEY ([JobToTakeBreakSiteSettingId]),
                        CONSTRAINT [FK_JobToTakeBreakSiteSettings_Jobs] FOREIGN KEY ([JobId]) REFERENCES [Jobs]([JobId]), 
                        CONSTRAINT [FK_JobToTakeBreakSiteSettings_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId])
                    )
                ";

        /// <summary>
        /// newid() generates the primary key for each returned row instead of reading a source id.
        /// Repeated copies of the same job and site pair therefore get new GUIDs each time.
        /// </summary>
        protected override string SELECT_SQL => @"
                    SELECT 
                        newid() JobToTakeBreakSiteSettingId,
                        JobId, 
                        SiteId         
                    FROM JobToTakeBreakSiteSettings 
                    WHERE SiteId = @siteId";
    }
}
