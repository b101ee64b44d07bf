using System;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.TimeClock;

namespace Renrotec.TimeClockManagement
{
    /// <summary>
    /// Time clock settings read from the TimeClock subsystem of the system settings.
    /// </summary>
    public static class TimeClockSettings
    {
        /// <summary>
        /// Defaults to Seconds (no rounding) when the setting is missing or unreadable.
        /// </summary>
        public static PunchRoundingType PunchRoundingType
        {
            get
            {
                PunchRoundingType punchRoundingType = PunchRoundingType.Seconds;
                var value = SystemSettings.Instance.GetSettingValue("TimeClock", "PunchRoundingType");
                if (!string.IsNullOrEmpty(value) && !Enum.TryParse(value, out punchRoundingType))
                {
                    punchRoundingType = PunchRoundingType.Seconds;
                }
                return punchRoundingType;
            }
        }
    }
}
