/*
 * Copies the layout setting for one site into a LayoutSiteSettings table. The setting is a single
 * required flag for whether the location keypad is the default, keyed by SiteId.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(SitePopulator))]
    class LayoutSiteSettingPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "LayoutSiteSettings"; }
        }

        protected override string CREATE_SQL
        {
            get { 
                // DefaultToLocationKeypad is NOT NULL and has no default, so every copied row must
                // carry a value.
                return @"
                    CREATE TABLE [LayoutSiteSettings](
	                    [SiteId] uniqueidentifier NOT NULL,
	                    [DefaultToLocationKeypad] bit NOT NULL,
                        CONSTRAINT [PK_LayoutSiteSettings] PRIMARY KEY ([SiteId])
                    )"; 
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The query selects only @siteId's row, and the SiteId key allows at most one.
                return @"
                    SELECT
                        SiteId,
                        DefaultToLocationKeypad
                    FROM LayoutSiteSettings
                    WHERE SiteId = @siteId"; 
            }
        }
    }
}
