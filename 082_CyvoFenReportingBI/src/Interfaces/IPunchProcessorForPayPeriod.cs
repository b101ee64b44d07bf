using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Labor;
using CyvoFen.Reporting.BI.DTO.TimeClock;

namespace CyvoFen.Reporting.BI.Interfaces
{
    /// <summary>
    /// Turns employee time punches into daily and weekly labor records for one pay period.
    /// </summary>
    public interface IPunchProcessorForPayPeriod
    {
        /// <summary>
        /// Strips clock ins and clock outs from the punches
        /// </summary>
        /// <param name="activePunches"></param>
        void GetClockIns(IEnumerable<Punch> activePunches, out List<Punch> clockOuts, out List<Punch> clockIns);

        /// <summary>
        /// Mutates punches by grooming each punch to fit within the period
        /// </summary>
        /// <param name="periodStartDate"></param>
        /// <param name="periodEndDate"></param>
        /// <param name="activePunches"></param>
        /// <returns></returns>
        IEnumerable<Punch> GroomPunches(DateTime periodStartDate, DateTime periodEndDate, IEnumerable<Punch> activePunches);

        /// <summary>
        /// Generates DailyLaborJobRecords which is the lowest level of a timecard. Calculates if the punch received is time worked and splits the time
        /// over the PayPeriod if the punch spans midnight
        /// </summary>
        /// <param name="clockIn">the clockIn punch</param>
        /// <param name="clockOut">the clockOut punch</param>
        /// <param name="payRateByJobId"><see cref="PayRate"/> mapped to JobId. Provides the labor information of <see cref="PayRate"/> given the jobId</param>
        /// <param name="unpaidBreaksTimeSpan"></param>
        /// <param name="stillOnClock"></param>
        /// <param name="isForTimeKeeping"></param>
        /// <param name="periodStartDateTime"></param>
        /// <returns>List of <see cref="DailyLaborJobRecord"/></returns>
        List<DailyLaborJobRecord> GenerateDailyLaborJobRecords(Punch clockIn, Punch clockOut, Dictionary<Guid, List<PayRate>> payRateByJobId, DateTime periodStartDateTime, bool stillOnClock = false, TimeSpan? unpaidBreaksTimeSpan = null, int upaidBreaksCOunt = 0, bool isForTimeKeeping = false);

        /// <summary>
        /// decimalPlaces sets the rounding of the totals in the daily record.
        /// </summary>
        DailyLaborRecord GenerateDailyLaborRecord(List<DailyLaborJobRecord> jobRecords, int decimalPlaces);

        /// <summary>
        /// periodStartDateTime marks where the weeks are counted from when grouping the daily
        /// records.
        /// </summary>
        WeeklyLaborRecord GenerateWeeklyLaborRecord(List<DailyLaborRecord> dailyRecords, DateTime periodStartDateTime, int decimalPlaces);


        /// <summary>
        /// Applies the daily totals back onto that day's job records.
        /// </summary>
        DailyLaborRecord ApplyDailyLaborToDailyJobLaborRecords(DailyLaborRecord dailyRecord);



        /// <summary>
        /// Regular, overtime and doubletime hours are reported separately.
        /// </summary>
        decimal RegularHours { get; }
        decimal OvertimeHours { get; }
        decimal DoubletimeHours { get; }

        List<WeeklyLaborRecord> WeeklyLaborRecords { get; }

        List<DailyLaborRecord> DailyLaborRecords { get; }

        List<DailyLaborJobRecord> DailyLaborJobRecords { get; }

        /// <summary>
        /// Pairs the break clock-ins with the break clock-outs to give the total unpaid break time.
        /// </summary>
        TimeSpan GetUnpaidBreakTimespan(List<Punch> unpaidBreakClockIns, List<Punch> unpaidBreakClockOuts);
    }
}
