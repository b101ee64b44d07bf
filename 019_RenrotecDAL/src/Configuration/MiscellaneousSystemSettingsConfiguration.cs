/*
 * Holds one flag, AutomaticEndOfDay, which starts false. The template constructor copies its
 * value.
 */
namespace Renrotec.DAL.Configuration
{
    public class MiscellaneousSystemSettingsConfiguration
    {
        public MiscellaneousSystemSettingsConfiguration()
        {
        }

        public MiscellaneousSystemSettingsConfiguration(MiscellaneousSystemSettingsConfiguration template)
        {
            AutomaticEndOfDay = template.AutomaticEndOfDay;
        }

        public bool AutomaticEndOfDay { get; set; }
    }
}
