/*
 * Loads a site's break configuration through BreakDal and maps it into a BreakSettings object,
 * replacing missing nullable values with defaults. It is reached through a lazily created shared
 * instance.
 */
using Renrotec.DAL;
using Renrotec.DAL.DTO.TimeClock;
using log4net;
using System;

namespace Renrotec.Common.Utils
{
    public class BreakSetting
    {
        /// <summary>
        /// Lazy with its default mode creates the single instance on first access, even when
        /// several threads race to read it.
        /// </summary>
        private static Lazy<BreakSetting> _instance = new Lazy<BreakSetting>();
        public static BreakSetting Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Opens a new BreakDal on each call. When the site has no settings row, it returns a
        /// default BreakSettings and skips the user and manager lookups.
        /// </summary>
        public BreakSettings GetBreakSettings(Guid siteId)
        {
            var breakDal = new BreakDal();
            var breakSettings = breakDal.GetBreakSettingsBySiteId(siteId);
            if (breakSettings != null)
            {
                // Missing times become DateTime.MinValue and missing active flags become false. A
                // break counts as paid only when its unpaid flag is explicitly false, so a null
                // flag reads as unpaid.
                var result = new BreakSettings
                {
                    Break1Label = breakSettings.Break1Label,
                    Break1AlertTime = breakSettings.Break1AlertTime ?? new DateTime(),
                    Break1DurationTime = breakSettings.Break1DurationTime ?? new DateTime(),
                    Break1RepeatTime = breakSettings.Break1RepeatTime ?? new DateTime(),
                    Break1IsPaid = breakSettings.Break1IsUnPaid.HasValue && !breakSettings.Break1IsUnPaid.Value,
                    Break1IsActive = breakSettings.Break1IsActive ?? false,

                    Break2Label = breakSettings.Break2Label,
                    Break2AlertTime = breakSettings.Break2AlertTime ?? new DateTime(),
                    Break2DurationTime = breakSettings.Break2DurationTime ?? new DateTime(),
                    Break2RepeatTime = breakSettings.Break2RepeatTime ?? new DateTime(),
                    Break2IsPaid = breakSettings.Break2IsUnPaid.HasValue && !breakSettings.Break2IsUnPaid.Value,
                    Break2IsActive = breakSettings.Break2IsActive ?? false,
                    BreakViolationWarningTime = breakSettings.BreakViolationWarningTime,
                    BreakUsers = breakDal.GetBreakUsers(siteId),
                    BreakManagers = breakDal.GetBreakManagers(siteId)
                };
                return result;
            }
            return new BreakSettings();
        }
    }
}
