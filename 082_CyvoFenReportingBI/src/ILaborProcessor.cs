/*
 * Contract for processing time cards or raw punches with pay rates keyed by Guid, overtime rules
 * and a decimalPlaces argument, and for returning daily per-job and weekly labor records for one
 * employee.
 */
using System;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Labor;

namespace CyvoFen.Reporting.BI
{
    public interface ILaborProcessor
    {
        void ProcessTimeCard(TimeCard tc, Dictionary<Guid, List<PayRate>> jobRates, OvertimeRules overtimeRules, int decimalPlaces, bool generatePunchOutForUsersStillOnClock);
        void ProcessPunches(Guid employeeId, List<Punch> punches, DateTime periodStartDateTime, DateTime periodEndDateTime, Dictionary<Guid, List<PayRate>> jobRates, OvertimeRules overtimeRules, int decimalPlaces, bool generatePunchOutForUsersStillOnClock, bool isFromGetTimeKeeping);
        List<DailyLaborJobRecord> GetDailyLaborJobRecordByEmployeeId(Guid employeeId, int decimalPlaces);
        List<WeeklyLaborRecord> GetWeeklyLaborRecordsByEmployee(Guid employeeId, int decimalPlaces);
    }
}
