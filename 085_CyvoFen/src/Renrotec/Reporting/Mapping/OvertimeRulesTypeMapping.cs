/*
 * Converts the time-clock overtime rule setting into the reporting layer's enum as an extension
 * method. Each supported rule maps to the member with the same name, and any other value throws.
 */
using System;
using OvertimeRulesTypeBI = CyvoFen.Reporting.BI.DTO.TimeClock.OvertimeRulesType;
using OvertimeRulesTypeDTO = Renrotec.DAL.DTO.TimeClock.OvertimeRulesType;

namespace Renrotec.Reporting.Mapping
{
    /// <summary>
    /// Maps the configured overtime rules to the reporting format, member for member.
    /// </summary>
    public static class OvertimeRulesTypeMapping
    {
        public static OvertimeRulesTypeBI ToDomainOvertimeRulesType(this OvertimeRulesTypeDTO overtimeRulesType)
        {
            switch (overtimeRulesType)
            {
                case OvertimeRulesTypeDTO.CaliforniaSection510:
                    return OvertimeRulesTypeBI.CaliforniaSection510;
                case OvertimeRulesTypeDTO.UnitedStatesFairLaborStandardsAct:
                    return OvertimeRulesTypeBI.UnitedStatesFairLaborStandardsAct;
                default:
                    // Any value without a case above, such as a cast integer that names no member,
                    // ends here, and the exception carries that value.
                    throw new ArgumentOutOfRangeException(nameof(overtimeRulesType), overtimeRulesType, null);
            }
        }
    }
}
