/*
 * Wraps a BreakSettings object for the time clock; the parameterless constructor creates a new
 * one, while the copy constructor takes the template's BreakConfig as it is and throws
 * NullReferenceException when the template is null.
 */
using Renrotec.DAL.DTO.TimeClock;

namespace Renrotec.DAL.Configuration
{
    public class BreakConfiguration
    {
        public BreakConfiguration()
        {
            BreakConfig = new BreakSettings();
        }
        public BreakConfiguration(BreakConfiguration template)
        {
            BreakConfig = template.BreakConfig;
        }
        public BreakSettings BreakConfig { get; set; }
    }
}
