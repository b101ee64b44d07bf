/*
 * Holds an optional overtime rule type wrapped in Maybe. The parameterless constructor leaves it
 * unassigned, and the template constructor copies it.
 */
using Renrotec.DAL.DTO.TimeClock;
using CyvoFen.Toolbox;

namespace Renrotec.DAL.Configuration
{
    public class TimeClockSystemSettingsConfiguration
    {
        public TimeClockSystemSettingsConfiguration()
        {
        }

        public TimeClockSystemSettingsConfiguration(TimeClockSystemSettingsConfiguration template)
        {
            OvertimeRules = template.OvertimeRules;
        }

        public Maybe<OvertimeRulesType> OvertimeRules { get; set; }
    }
}
