/*
 * Builds payroll figures from time-clock punches. GetDailyLaborJobRecordsDictionary picks the data
 * source from the pay period type. One-week and two-week periods run one LaborProcessor over the
 * 14 days that end at the pay period end date. Calendar periods (the 1st to the 15th, or the 16th
 * to the given day) gather punches from time card sessions around the range, process them in
 * seven-day blocks counted from January 1, and keep only the days inside the range. The resulting
 * per-employee DailyLaborJobRecord lists feed the Generate methods, which look up names and rates
 * through DALHelper and fill report records through the Populate helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.Common.Utils;
using Renrotec.Reports.Classes.Labor;
using Renrotec.Reports.DataAccessor;
using log4net;
using CyvoFen.Reporting.BI;
using CyvoFen.Reporting.BI.DTO.Labor;
using CyvoFen.Reporting.BI.DTO.TimeClock;

namespace Renrotec.Reports.Reports.Logic
{
    public static class Payroll
    {
        // Generates a TimeRecordWithPay for a daily labor job record.
        public static TimeRecordWithPay GenerateTimeRecordWithPay(DailyLaborJobRecord dailyLaborJobRecord, Guid userId, DALHelper dal)
        {
            // PopulateHours must run before PopulatePayJobRecord, because pay is computed from the
            // hours already stored on ret.
            var ret = new TimeRecordWithPay
                {
                    JobName = dal.GetJobNameById(dailyLaborJobRecord.JobId),
                    EmployeeName = dal.GetUserNameById(userId)
                };
            PopulateTimeOnClock(dailyLaborJobRecord, ret);
            PopulateTime(dailyLaborJobRecord, ret);
            PopulateHours(dailyLaborJobRecord, ret);
            // ret is passed twice: once as the source of hours and once as the target for pay
            // amounts.
            PopulatePayJobRecord(dailyLaborJobRecord, userId, dal, ret, ret);
            PopulateDeclaredTips(dailyLaborJobRecord, ret);
            return ret;
        }

        // Generates a TimeRecordWithoutPay for a daily labor job record.
        public static TimeRecordWithoutPay GenerateTimeRecordWithoutPay(DailyLaborJobRecord dailyLaborJobRecord, Guid userId, DALHelper dal)
        {
            // Same steps as the paid version, but no rate is looked up and no pay fields are set.
            var ret = new TimeRecordWithoutPay
            {
                JobName = dal.GetJobNameById(dailyLaborJobRecord.JobId),
                EmployeeName = dal.GetUserNameById(userId)
            };
            PopulateTimeOnClock(dailyLaborJobRecord, ret);
            PopulateTime(dailyLaborJobRecord, ret);
            PopulateHours(dailyLaborJobRecord, ret);
            PopulateDeclaredTips(dailyLaborJobRecord, ret);
            return ret;
        }

        // Generates all pay records for an employee within a date range.
        public static List<PayRecord> GeneratePayRecords(List<DailyLaborJobRecord> dailyLaborJobRecords, Guid userId, DALHelper dal)
        {
            // The dictionary is keyed by BusinessDate, so all job records with the same business
            // date merge into one PayRecord. The result has one entry per distinct date.
            var records = new Dictionary<DateTime,PayRecord>();
            foreach (DailyLaborJobRecord dailyLaborJobRecord in dailyLaborJobRecords)
            {
                if (!records.ContainsKey(dailyLaborJobRecord.BusinessDate))
                    records.Add(dailyLaborJobRecord.BusinessDate, new PayRecord() { BusinessDate = dailyLaborJobRecord.BusinessDate.ToShortDateString() });
                var timeRecordWithPay = GenerateTimeRecordWithPay(dailyLaborJobRecord, userId, dal);
                // Each job's figures are added into that day's PayRecord. For example, jobs of 4
                // and 3 regular hours on one date give 7 regular hours.
                PopulatePayRecord(timeRecordWithPay, records[dailyLaborJobRecord.BusinessDate]);
            }
            return records.Values.ToList();
        }

        // Populates aggregate information for one day.
        private static void PopulatePayRecord(TimeRecordWithPay timeRecordWithPay, PayRecord payRecord)
        {
            // These two fields are overwritten rather than summed. The day ends up with the values
            // from the last job record processed for it.
            payRecord.EmployeeName = timeRecordWithPay.EmployeeName;
            payRecord.StillOnClock = timeRecordWithPay.StillOnClock;
            

            payRecord.RegularHours += timeRecordWithPay.RegularHours;
            payRecord.OvertimeHours += timeRecordWithPay.OvertimeHours;
            payRecord.DoubletimeHours += timeRecordWithPay.DoubletimeHours;
            payRecord.TotalHours += timeRecordWithPay.TotalHours;

            payRecord.RegularPay += timeRecordWithPay.RegularPay;
            payRecord.OvertimePay += timeRecordWithPay.OvertimePay;
            payRecord.DoubleTimePay += timeRecordWithPay.DoubleTimePay;
            payRecord.TotalPay += timeRecordWithPay.TotalPay;

            payRecord.DeclaredTip += timeRecordWithPay.DeclaredTip;
        }

        // Populate pay for a job.
        private static void PopulatePayJobRecord(DailyLaborJobRecord dailyLaborJobRecord, Guid userId, DALHelper dal, IHoursRecord hoursRecord, IPayRecord payRecord)
        {
            // The rate depends on user, job and business date, so one employee can have different
            // rates on different days or jobs.
            decimal rate = dal.GetUserJobRate(userId, dailyLaborJobRecord.JobId, dailyLaborJobRecord.BusinessDate);
            

            var overtimerules = Configuration.OvertimeRules;
            // Each part is rounded to cents on its own, and the total is the rounded sum of those
            // rounded parts. For example, 8 regular hours at rate 15 with 2 overtime hours at
            // multiplier 1.5 gives 120.00 + 45.00 = 165.00.
            payRecord.RegularPay = Math.Round((decimal) hoursRecord.RegularHours*rate, 2);
            // Daily, weekly and seventh-day overtime all use DailyOvertimeMultiplier, because
            // PopulateHours folds them into OvertimeHours.
            payRecord.OvertimePay = Math.Round((decimal)hoursRecord.OvertimeHours*(rate*overtimerules.DailyOvertimeMultiplier), 2);
            payRecord.DoubleTimePay = Math.Round((decimal)hoursRecord.DoubletimeHours * (rate * overtimerules.DailyOvertime2Multiplier), 2);
            payRecord.TotalPay = Math.Round(payRecord.RegularPay+payRecord.OvertimePay+payRecord.DoubleTimePay, 2);
        }

        // Populate declared tips for a job.
        private static void PopulateDeclaredTips(DailyLaborJobRecord dailyLaborJobRecord, IDeclaredTip declaredTip)
        {
            declaredTip.DeclaredTip = dailyLaborJobRecord.DeclaredTip;
        }

        // Populate the hours record for a particular job
        private static void PopulateHours(DailyLaborJobRecord dailyLaborJobRecord, IHoursRecord ret)
        {
            // Overtime combines OverTime1, WeeklyOverTime and SeventhDay1. Doubletime combines
            // OverTime2 and SeventhDay2. For example, regular 8, OverTime1 2 and WeeklyOverTime 1
            // give 3 overtime hours and 11 total hours.
            ret.RegularHours = (double) dailyLaborJobRecord.RegularTime;
            ret.OvertimeHours = (double)(dailyLaborJobRecord.OverTime1 + dailyLaborJobRecord.WeeklyOverTime + dailyLaborJobRecord.SeventhDay1);
            ret.DoubletimeHours = (double) (dailyLaborJobRecord.OverTime2 + dailyLaborJobRecord.SeventhDay2);
            ret.TotalHours = ret.RegularHours + ret.DoubletimeHours + ret.OvertimeHours;
        }

        // Populate the punch information for the time record
        private static void PopulateTimeOnClock(DailyLaborJobRecord dailyLaborJobRecord, IStillOnClock ret)
        {
            ret.StillOnClock = dailyLaborJobRecord.StillOnClock;
        }

        // Populate the time record
        private static void PopulateTime(DailyLaborJobRecord dailyLaborJobRecord, ITimeRecord ret)
        {
            // Dates and times are stored as strings in the current culture's short formats, not as
            // DateTime values.
            ret.ClockInDate = dailyLaborJobRecord.InTime.Date.ToShortDateString();
            ret.ClockInTime = dailyLaborJobRecord.InTime.ToShortTimeString();
            ret.ClockOutDate = dailyLaborJobRecord.OutTime.Date.ToShortDateString();
            ret.ClockOutTime = dailyLaborJobRecord.OutTime.ToShortTimeString();
        }

        /// <summary>
        ///     Calculates and returns the end of the current pay period
        /// </summary>
        /// <returns></returns>
        public static DateTime GetPayPeriodEndDate()
        {
            return Configuration.GetCurrentPayPeriodEndDateTime();
        }

        // Returns a dictionary in which the user id is the key containing a list of daily labor job records.
        public static Dictionary<Guid, List<DailyLaborJobRecord>> GetDailyLaborJobRecordsDictionaryByCalendarPeriodEndDate(DateTime calendarPeriodEndDate)
        {
            DateTime startDate;
            DateTime endDate;
            // Expands the single end date into the semi-monthly window that contains it.
            GetCalendarPayPeriodStartAndEndDate(calendarPeriodEndDate, out startDate, out endDate);
            return GetDailyLaborJobRecordsByDateRange(startDate, endDate);
        }

        // Returns a dictionary in which the user id is the key containing a list of daily labor job records.
        public static Dictionary<Guid, List<DailyLaborJobRecord>> GetDailyLaborJobRecordsByDateRange(DateTime startDate, DateTime endDate)
        {
            // We need to make sure that we pull all punches in weeks which are spanning the pay period end date. Extra punches are fine because they will not have labor detail and thus be not affected by the GetDailyLaborJobRecordsByDateRange.
            var dailyLaborJobRecordsDictionary = new Dictionary<Guid, List<DailyLaborJobRecord>>();
            var punches = new Dictionary<Guid, List<Punch>>();

            // Holds each distinct seven-day block start that any day of the range falls in. Each
            // block is later processed as one week.
            var weeklyStartDates = new List<DateTime>();

            // The comparison uses dates only, so the end day counts even when endDate carries a
            // 23:59:59 time.
            for (var date = startDate.Date; date.Date <= endDate.Date; date = date.AddDays(1))
            {
                if (!weeklyStartDates.Contains(GetCalendarWeekStartDate(date)))
                {
                    weeklyStartDates.Add(GetCalendarWeekStartDate(date));
                }
            }

            // Every day from 15 days before the start to 15 days after the end is tried as a pay
            // period end date. Days with no session return null and are skipped.
            for (var date = startDate.AddDays(-15); date <= endDate.AddDays(15); date = date.AddDays(1))
            {
                var timeCardSession = TimeCardSessionAccess.GetTimeCardsByPayPeriodEndDate(date.Date, true);
                if (timeCardSession != null)
                {
                    foreach (Guid employeeId in timeCardSession.Keys)
                    {
                        if (!punches.ContainsKey(employeeId))
                        {
                            punches.Add(employeeId, new List<Punch>());
                        }
                        // The same punch can appear in sessions found for several dates. Comparing
                        // PunchId keeps only its first copy.
                        foreach (Punch punch in timeCardSession[employeeId].ActivePunches.OrderBy(o => o.PunchDateTime))
                        {
                            if (punches[employeeId].FirstOrDefault(o => o.PunchId == punch.PunchId) == null)
                            {
                                punches[employeeId].Add(punch);
                            }
                        }
                    }
                }
            }

            // The argument order (endDate, then startDate) matches the parameter order of
            // LoadDailyLaborJobRecordsDictionary.
            LoadDailyLaborJobRecordsDictionary(dailyLaborJobRecordsDictionary, endDate, startDate, weeklyStartDates, punches);

            return dailyLaborJobRecordsDictionary;
        }

        public static void LoadDailyLaborJobRecordsDictionary(Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary, DateTime endDate, DateTime startDate, List<DateTime> weeklyStartDates, Dictionary<Guid, List<Punch>> punches)
        {
            foreach (DateTime weeklyStartDate in weeklyStartDates)
            {
                // A new LaborProcessor is made for each week, so overtime from one week does not
                // carry into the next.
                var laborProcessor = new LaborProcessor();
                foreach (Guid employeeId in punches.Keys)
                {
                    laborProcessor.ProcessPunches(employeeId,
                        punches[employeeId].OrderBy(o => o.PunchDateTime).ToList(),
                        weeklyStartDate, weeklyStartDate.AddDays(7), 
                        new Dictionary<Guid, List<PayRate>>(),
                        Configuration.OvertimeRules, ServerSystemSetting.TimeRecordDecimalPlaces, true, false);

                    // Every employee with punches gets an entry, even one whose list stays empty
                    // after filtering.
                    if (!dailyLaborJobRecordsDictionary.ContainsKey(employeeId))
                        dailyLaborJobRecordsDictionary.Add(employeeId, new List<DailyLaborJobRecord>());
                    foreach (WeeklyLaborRecord weeklyLaborRecord in laborProcessor.GetWeeklyLaborRecordsByEmployee(employeeId, ServerSystemSetting.TimeRecordDecimalPlaces))
                    {
                        // Business dates outside the requested range are dropped. This removes the
                        // days of boundary weeks that fall before or after the pay period.
                        foreach (DailyLaborRecord dailyLaborRecord in weeklyLaborRecord.DailyLaborRecords.Where(o => o.BusinessDate >= startDate && o.BusinessDate <= endDate))
                        {
                            dailyLaborJobRecordsDictionary[employeeId].AddRange(dailyLaborRecord.DailyLaborJobRecords.ToList());
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Calculates and returns the start of the calendar week that for the specified business date
        /// </summary>
        /// <param name="businessDate"></param>
        /// <returns></returns>
        public static DateTime GetCalendarWeekStartDate(DateTime businessDate)
        {
            // Weeks are seven-day blocks counted from January 1, not from a fixed weekday. For
            // example, January 10 is 9 days in, which is block 1, so the week starts January 8.
            // December 31 of a non-leap year is day 364 and starts its own one-day block.
            var yearStart = new DateTime(businessDate.Year, 1, 1, 0, 0, 0);

            int days = (int)(businessDate - yearStart).TotalDays;

            var weekNum = days/7;

            return yearStart.AddDays(weekNum*7);
        }

        /// <summary>
        /// Returns the LaborProcessor for pay period end date.
        /// </summary>
        /// <param name="payPeriodEndDate"></param>
        /// <param name="userIds"></param>
        /// <returns></returns>
        public static LaborProcessor GetLaborProcessorForPayPeriodEndDate(DateTime payPeriodEndDate, out List<Guid> userIds)
        {
            var timeCardSession = TimeCardSessionAccess.GetTimeCardsByPayPeriodEndDate(payPeriodEndDate.Date, false);

            if (timeCardSession == null)
            {
                userIds = null;
                return null;
            }
            
            userIds = timeCardSession.Keys.ToList();
            var laborProcessor = new LaborProcessor();
            foreach (KeyValuePair<Guid, TimeCard> o in timeCardSession)
            {
                try
                {
                    // Each employee covers the 14 days before the end date. If one employee fails,
                    // the error is logged and the others are still processed. That employee's id
                    // stays in userIds.
                    laborProcessor.ProcessPunches(o.Key, o.Value.ActivePunches, payPeriodEndDate.Subtract(new TimeSpan(14, 0, 0, 0)), payPeriodEndDate, new Dictionary<Guid, List<PayRate>>(), Configuration.OvertimeRules, ServerSystemSetting.TimeRecordDecimalPlaces, true, false);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
            return laborProcessor;
        }

        /// <summary>
        /// Calculate the start and end date for a calendar pay period
        /// </summary>
        /// <param name="payPeriodEndDate"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        public static void GetCalendarPayPeriodStartAndEndDate(DateTime payPeriodEndDate, out DateTime startDate, out DateTime endDate)
        {
            // Day 15 gives the 1st through the 15th. Any other day gives the 16th through that
            // day; for example, February 28 gives February 16 00:00 to February 28 23:59:59. A day
            // before the 15th gives a start after the end, so no weeks are found and the result is
            // empty.
            if (payPeriodEndDate.Day == 15)
            {
                endDate = new DateTime(payPeriodEndDate.Year, payPeriodEndDate.Month, payPeriodEndDate.Day, 23, 59, 59);
                startDate = new DateTime(endDate.Year, endDate.Month, 1, 0, 0, 0);
            }
            else
            {
                endDate = new DateTime(payPeriodEndDate.Year, payPeriodEndDate.Month, payPeriodEndDate.Day, 23, 59, 59);
                startDate = new DateTime(endDate.Year, endDate.Month, 16, 0, 0, 0);
            }
        }

        // Returns a dictionary in which the user id is the key containing a list of daily labor job records.
        internal static Dictionary<Guid, List<DailyLaborJobRecord>> GetDailyLaborJobRecordsDictionary(LocalReports.PayPeriodType payPeriodType, DateTime payPeriodEndDate)
        {
            var dailyLaborJobRecordsDictionary = new Dictionary<Guid, List<DailyLaborJobRecord>>();
            // Pay period types other than these and Calendar return an empty dictionary.
            if (payPeriodType == LocalReports.PayPeriodType.OneWeek || payPeriodType == LocalReports.PayPeriodType.TwoWeek)
            {
                List<Guid> userIds;
                LaborProcessor laborProcessor = GetLaborProcessorForPayPeriodEndDate(payPeriodEndDate, out userIds);
                // userIds is null only when no time card session exists, and the dictionary then
                // stays empty. When userIds is set, laborProcessor is non-null.
                if (userIds != null)
                {
                    foreach (Guid userId in userIds)
                    {
                        dailyLaborJobRecordsDictionary.Add(userId, new List<DailyLaborJobRecord>());
                        foreach (
                            WeeklyLaborRecord weeklyLaborRecord in
                                laborProcessor.GetWeeklyLaborRecordsByEmployee(userId,
                                    ServerSystemSetting.TimeRecordDecimalPlaces)
                            )
                        {
                            // OneWeek keeps only records whose WeekNumber is 1. TwoWeek keeps
                            // every week.
                            if ((payPeriodType == LocalReports.PayPeriodType.OneWeek && weeklyLaborRecord.WeekNumber == 1) || payPeriodType == LocalReports.PayPeriodType.TwoWeek)
                            {
                                foreach (DailyLaborRecord dailyLaborRecord in weeklyLaborRecord.DailyLaborRecords)
                                {
                                    dailyLaborJobRecordsDictionary[userId].AddRange(dailyLaborRecord.DailyLaborJobRecords.ToList());
                                }
                            }
                        }
                    }
                }
            }
            else if (payPeriodType == LocalReports.PayPeriodType.Calendar)
            {
                dailyLaborJobRecordsDictionary = GetDailyLaborJobRecordsDictionaryByCalendarPeriodEndDate(payPeriodEndDate);
            }
            return dailyLaborJobRecordsDictionary;
        }

        /// <summary>
        /// Used by GetLaborProcessorForPayPeriodEndDate to record per-employee processing errors.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
