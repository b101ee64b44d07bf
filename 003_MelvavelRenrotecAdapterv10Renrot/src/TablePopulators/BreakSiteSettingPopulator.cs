/*
 * Copies the break configuration for one site into a BreakSiteSettings table. The configuration is
 * a violation warning time plus two fixed break slots, each with a label, duration, repeat and
 * alert times, and active and unpaid flags.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(SitePopulator))]
    class BreakSiteSettingPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "BreakSiteSettings"; }
        }

        protected override string CREATE_SQL
        {
            get { 
                // SiteId is the primary key, so each site has at most one row. Every setting
                // column is nullable, so a slot can be left unset. Durations and intervals are
                // stored as datetime values.
                return @"
                    CREATE TABLE [BreakSiteSettings](
	                    [SiteId] uniqueidentifier NOT NULL,
	                    [BreakViolationWarningTime] datetime NULL,
	                    [Break1Label] nvarchar(500) NULL,
	                    [Break1DurationTime] datetime NULL,
	                    [Break1RepeatTime] datetime NULL,
	                    [Break1AlertTime] datetime NULL,
                        [Break1IsActive] bit NULL,
	                    [Break1IsUnPaid] bit NULL,
	                    [Break2Label] nvarchar(500) NULL,
	                    [Break2DurationTime] datetime NULL,
	                    [Break2RepeatTime] datetime NULL,
	                    [Break2AlertTime] datetime NULL,
                        [Break2IsActive] bit NULL,
	                    [Break2IsUnPaid] bit NULL,
                        CONSTRAINT [PK_BreakSiteSettings] PRIMARY KEY ([SiteId])
                    )"; 
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The query returns the 14 columns in table order for @siteId only. Because the
                // destination is keyed on SiteId, two source rows for the same site could not both
                // be stored.
                return @"
                    SELECT
                        SiteId,
                        BreakViolationWarningTime,
                        Break1Label,
                        Break1DurationTime,
                        Break1RepeatTime,
                        Break1AlertTime,
                        Break1IsActive,
                        Break1IsUnPaid,
                        Break2Label,
                        Break2DurationTime,
                        Break2RepeatTime,
                        Break2AlertTime,
                        Break2IsActive,
                        Break2IsUnPaid
                    FROM BreakSiteSettings
                    WHERE SiteId = @siteId"; 
            }
        }
    }
}
