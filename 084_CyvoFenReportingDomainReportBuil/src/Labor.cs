using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Reporting.BI;
using CyvoFen.Reporting.BI.DTO.Labor;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using Renrotec.Common.Utils;
using System.Globalization;

namespace CyvoFen.Reporting.Domain.ReportBuilder
{
    public class Labor
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public List<PayRecordSummary> GetPayroll(LaborProcessor laborProcessor, IReadOnlyCollection<Guid> userIds, IReadOnlyDictionary<Guid, string> jobNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
        {
            // The catch blocks in this class log the exception and rethrow with throw;, which
            // keeps the original stack trace.
            try
            {
                var timeRecords = new Dictionary<Guid, List<PayRecord>>();
                var weeklyLabours = GetDailyLaborJobRecordsDictionary(laborProcessor, userIds);

                // Each user's job records are grouped into one PayRecord per business date.
                foreach (var userId in weeklyLabours.Keys)
                {
                    timeRecords.Add(userId, new List<PayRecord>());
                    timeRecords[userId].AddRange(GeneratePayRecords(weeklyLabours[userId].ToList(), userId, jobNamesById, userNamesById, keyCodesByUserId));
                }

                var payrollRecord = new List<PayRecordSummary>();
                foreach (var userId in timeRecords.Keys)
                {
                    // Users with no records are skipped, since GeneratePayRecordSummary throws on
                    // an empty list.
                    if (timeRecords[userId] != null && timeRecords[userId].Count > 0)
                    {
                        payrollRecord.Add(GeneratePayRecordSummary(timeRecords[userId]));
                    }
                }

                return payrollRecord;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        
        public List<TimeRecordSummary> GetTimeKeeping(LaborProcessor laborProcessor, IReadOnlyCollection<Guid> userIds, IReadOnlyDictionary<Guid, string> jobNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
        {
            try
            {
                var timeRecords = new Dictionary<Guid, List<TimeRecordWithPay>>();
                var weeklyLabours = GetDailyLaborJobRecordsDictionary(laborProcessor, userIds);

                // iterate thought each employee
                foreach (var userId in weeklyLabours.Keys)
                {
                    // Job segments that share a ClockInId are merged into one row keyed by that
                    // id. The first segment seen keeps its clock-in, job and break data, and later
                    // ones add their amounts and replace the clock-out.
                    var userTimeRecord = new Dictionary<Guid, TimeRecordWithPay>();

                    // iterate through each daily record
                    foreach (var userTimeRecordWithPay in weeklyLabours[userId].ToList().Select(weeklyLabour => GenerateTimeRecordWithPay(weeklyLabour, userId, jobNamesById, userNamesById, keyCodesByUserId)))
                    {
                        if (userTimeRecord.ContainsKey(userTimeRecordWithPay.ClockInId))
                        {
                            UpdateUserTimeRecord(userTimeRecordWithPay, userTimeRecord[userTimeRecordWithPay.ClockInId]);
                        }
                        else
                        {
                            userTimeRecord.Add(userTimeRecordWithPay.ClockInId, userTimeRecordWithPay);
                        }
                    }

                    timeRecords.Add(userId, userTimeRecord.Values.ToList());
                }


                var timeKeeping = new List<TimeRecordSummary>();

                foreach (var userId in timeRecords.Keys)
                {
                    // Users with no job records are left out, since GenerateTimeRecordSummary
                    // throws on an empty list.
                    if (timeRecords[userId] != null && timeRecords[userId].Count > 0)
                    {
                        timeKeeping.Add(GenerateTimeRecordSummary(timeRecords[userId]));
                    }
                }

                return timeKeeping;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Clock-out and StillOnClock come from the source, so merging in record order leaves the
        /// last segment's values. Every amount is added.
        /// </summary>
        private static void UpdateUserTimeRecord(TimeRecordWithPay soureTimeRecord, TimeRecordWithPay destinationTimeRecord)
        {
            destinationTimeRecord.ClockOutDate = soureTimeRecord.ClockOutDate;
            destinationTimeRecord.ClockOutTime = soureTimeRecord.ClockOutTime;
            destinationTimeRecord.StillOnClock = soureTimeRecord.StillOnClock;
            destinationTimeRecord.CreditCardTips += soureTimeRecord.CreditCardTips;
            destinationTimeRecord.DeclaredTips += soureTimeRecord.DeclaredTips;
            destinationTimeRecord.GiftCardTips += soureTimeRecord.GiftCardTips;
            destinationTimeRecord.NetSales += soureTimeRecord.NetSales;
            destinationTimeRecord.RegularHours += soureTimeRecord.RegularHours;
            destinationTimeRecord.RegularPay += soureTimeRecord.RegularPay;
            destinationTimeRecord.OvertimeHours += soureTimeRecord.OvertimeHours;
            destinationTimeRecord.OvertimePay += soureTimeRecord.OvertimePay;
            destinationTimeRecord.DoubleTimePay += soureTimeRecord.DoubleTimePay;
            destinationTimeRecord.DoubletimeHours += soureTimeRecord.DoubletimeHours;
            destinationTimeRecord.TotalHours += soureTimeRecord.TotalHours;
            destinationTimeRecord.TotalPay += soureTimeRecord.TotalPay;
        }

        public LaborSummary GetLaborSummary(DateTime startDate, DateTime endDate, IEnumerable<LaborProcessor> laborProcessor, IReadOnlyCollection<Guid> userIds, IReadOnlyDictionary<Guid, string> jobNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
            try
            {
                var laborSummary = new LaborSummary();
                PopulateLaborSummary(startDate, endDate, GetPayrecords(startDate, endDate, laborProcessor, userIds, jobNamesById, userNamesById, keyCodesByUserId), laborSummary);
                return laborSummary;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public LaborSummary GetLaborSummaryForUsers(DateTime startDate, DateTime endDate, IEnumerable<LaborProcessor> laborProcessor, IReadOnlyCollection<Guid> userIds, IReadOnlyDictionary<Guid, string> jobNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} userIds={2}", startDate, endDate, userIds);
            try
            {
                var laborSummary = new LaborSummary();
                PopulateLaborSummary(startDate, endDate, GetPayrecordsForUsers(startDate, endDate, laborProcessor, userIds, jobNamesById, userNamesById, keyCodesByUserId), laborSummary);
                return laborSummary;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds one day's hourly sales and labor, where startHour is the hour at which the
        /// business day begins.
        /// </summary>
        public HourlySummary GetHourlySalesAndLabor(DateTime businessDate, int startHour, List<DailyLaborJobRecord> dailyLaborJobRecords, SalesProcessor sales)
        {
            Log.DebugFormat("method called businessDate={0}", businessDate);
            try
            {
                var hourlySummary = new HourlySummary();
                PopulateHourlySummary(businessDate, sales, dailyLaborJobRecords, hourlySummary, startHour);
                return hourlySummary;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Fixed sample values: every id is Guid.Empty, and only the business date comes from the
        /// argument.
        /// </summary>
        private JobRecordSummary MockJobRecordSummary(DateTime startDate)
        {
            return new JobRecordSummary
            {
                CreditCardTips = 0m,
                GiftCardTips = 0m,
                JobId = Guid.Empty,
                JobName = "Server",
                LaborPercentage = 0.13m,
                LaborProductivity = 13.56m,
                NetSales = 650,
                RegularHours = 14,
                OvertimeHours = 2,
                DoubletimeHours = 4,
                RegularPay = 23.33m,
                OvertimePay = 14.55m,
                DoubleTimePay = 35,
                TotalPay = 113.22m,
                TotalHours = 20,
                DeclaredTips = 15,
                JobRecords =
                {
                    new JobRecord
                    {
                        CreditCardTips = 0m,
                        GiftCardTips = 0m,
                        LaborPercentage = 0.13m,
                        LaborProductivity = 13.56m,
                        NetSales = 650,
                        RegularHours = 14,
                        OvertimeHours = 2,
                        DoubletimeHours = 4,
                        RegularPay = 23.33m,
                        OvertimePay = 14.55m,
                        DoubleTimePay = 35,
                        TotalPay = 113.22m,
                        TotalHours = 20,
                        BusinessDateTime = startDate,
                        BusinessDate = startDate.ToShortDateString(),
                        StillOnClock = true,
                        UserKeyCode = "12",
                        UserId = Guid.Empty,
                        UserName = "Cold Pop",
                        DeclaredTips = 3
                    },
                    new JobRecord
                    {
                        CreditCardTips = 0m,
                        GiftCardTips = 0m,
                        LaborPercentage = 0.13m,
                        LaborProductivity = 13.56m,
                        NetSales = 650,
                        RegularHours = 14,
                        OvertimeHours = 2,
                        DoubletimeHours = 4,
                        RegularPay = 23.33m,
                        OvertimePay = 14.55m,
                        DoubleTimePay = 35,
                        TotalPay = 113.22m,
                        TotalHours = 20,
                        BusinessDateTime = startDate,
                        BusinessDate = startDate.ToShortDateString(),
                        StillOnClock = true,
                        UserKeyCode = "12",
                        UserId = Guid.Empty,
                        UserName = "Cold Pop",
                        DeclaredTips = 2
                    },
                    new JobRecord
                    {
                        CreditCardTips = 0m,
                        GiftCardTips = 0m,
                        LaborPercentage = 0.13m,
                        LaborProductivity = 13.56m,
                        NetSales = 650,
                        RegularHours = 14,
                        OvertimeHours = 2,
                        DoubletimeHours = 4,
                        RegularPay = 23.33m,
                        OvertimePay = 14.55m,
                        DoubleTimePay = 35,
                        TotalPay = 113.22m,
                        TotalHours = 20,
                        BusinessDateTime = startDate,
                        BusinessDate = startDate.ToShortDateString(),
                        StillOnClock = true,
                        UserKeyCode = "12",
                        UserId = Guid.Empty,
                        UserName = "Cold Pop",
                        DeclaredTips = 10
                    }
                }
            };
        }

        private void PopulateHourlySummary(DateTime businessDate, SalesProcessor sales, List<DailyLaborJobRecord> dailyLaborJobRecords, HourlySummary hourlySummary, int startHour)
        {
            Log.DebugFormat("method called businessDate={0}", businessDate);
            hourlySummary.BusinessDate = businessDate.ToShortDateString();
            hourlySummary.BusinessDateTime = businessDate;
            var totalLaborCost = 0m;
            var totalNetSales = 0m;
            // This value is replaced at the end by the sum of the rounded hourly sales.
            hourlySummary.TotalNetSales = sales.NetSales;

            // Hours run from startHour to 23 and then from 0 to startHour - 1, so the running
            // totals follow the business day. For startHour 6 the order is 6..23, then 0..5.
            for (var hour = startHour; hour < 24; hour++)
                GenerateHourlyRecord(businessDate, sales, dailyLaborJobRecords, hourlySummary, hour, ref totalNetSales, ref totalLaborCost);
            for (var hour = 0; hour < startHour; hour++)
                GenerateHourlyRecord(businessDate, sales, dailyLaborJobRecords, hourlySummary, hour, ref totalNetSales, ref totalLaborCost);

            // LaborPct is a fraction, not a percent: a cost of 150 on sales of 1000 gives 0.15.
            hourlySummary.LaborPercentage = Math.Round(LaborPct(totalLaborCost, totalNetSales), 2);
            hourlySummary.TotalLaborCost = totalLaborCost;
            hourlySummary.TotalNetSales = totalNetSales;
            hourlySummary.TotalNetAdvanced = sales.NetAdvancedSales;
            // Net sold is what remains after advanced sales, e.g. 1000 net with 200 advanced gives
            // 800.
            hourlySummary.TotalNetSold = totalNetSales - sales.NetAdvancedSales;
        }

        private void GenerateHourlyRecord(DateTime businessDate, SalesProcessor sales, List<DailyLaborJobRecord> dailyLaborJobRecords, HourlySummary hourlySummary, int i,
            ref decimal totalNetSales, ref decimal totalLaborCost)
        {
            Log.DebugFormat("dailyLaborJobRecords.count={0}", dailyLaborJobRecords.Count());
            decimal hourlyLaborHours;
            decimal hourlyLaborCost;
            PopulateHourlyHoursAndCost(i, businessDate, out hourlyLaborHours, out hourlyLaborCost, dailyLaborJobRecords);
            // Totals add each hour already rounded to 2 places with the default to-even rounding,
            // so they can differ from rounding the raw sum.
            totalNetSales += Math.Round(sales.NetSalesByHour(i), 2);
            totalLaborCost += Math.Round(hourlyLaborCost, 2);

            // Hours with no labor and no sales produce no record. They still pass through the
            // totals above, adding zero.
            if (!(hourlyLaborHours == 0 && hourlyLaborCost == 0 && sales.NetSalesByHour(i) == 0))
            {
                // The totals passed in already include this hour, so each record carries
                // cumulative figures up to and including it.
                hourlySummary.HourlyRecords.Add(GenerateHourlyRecord(businessDate, i, hourlyLaborCost, sales.NetSalesByHour(i), hourlyLaborHours,
                    totalLaborCost, totalNetSales));
            }
        }

        private void PopulateHourlyHoursAndCost(int i, DateTime businessDate, out decimal hourlyLaborHours, out decimal hourlyLaborCost, IEnumerable<DailyLaborJobRecord> dailyLaborJobRecords)
        {
            hourlyLaborHours = 0;
            hourlyLaborCost = 0;

            // Only job records whose business date matches the requested day count.
            // HourlyTimeAndPay is read by hour number 0–23, and hours without an entry add
            // nothing.
            foreach (DailyLaborJobRecord dailyLabor in dailyLaborJobRecords.Where(o => o.BusinessDate.Date == businessDate.Date))
            {
                if (dailyLabor.HourlyTimeAndPay.ContainsKey(i))
                {
                    hourlyLaborHours += dailyLabor.HourlyTimeAndPay[i].TotalTime;
                    hourlyLaborCost += dailyLabor.HourlyTimeAndPay[i].TotalPay;
                }
            }
            Log.DebugFormat("method finished businessDate={0} hournumber={1} hourlyLaborHours={2} hourlyLaborCost={3} ",
                businessDate, i, hourlyLaborHours, hourlyLaborCost);
        }

        private HourlyRecord GenerateHourlyRecord(DateTime businessDate, int hour, decimal hourlyLaborCost, decimal hourlyNetSales, decimal hourlyLaborHours, decimal totalLaborCost, decimal totalNetSales)
        {
            Log.DebugFormat("method called businessDate={0} hournumber={1} hourlyLaborHours={2} hourlyLaborCost={3} hourlyNetSales={4}", businessDate, hour, hourlyLaborHours, hourlyLaborCost, hourlyNetSales);
            var laborPercentage = LaborPct(hourlyLaborCost, hourlyNetSales);
            var laborProductivity = LaborProd(hourlyNetSales, hourlyLaborHours);

            // Hour always takes businessDate's calendar day, so with startHour 6 the 2 AM record
            // carries the same date as the 6 AM one. Money values round half away from zero, while
            // the two ratios use the default rounding to even.
            return new HourlyRecord
            {
                BusinessDate = businessDate.ToShortDateString(),
                BusinessDateTime = businessDate,
                Hour = new DateTime(businessDate.Year, businessDate.Month, businessDate.Day, hour, 0, 0),
                HourlyLaborCost = Math.Round(hourlyLaborCost, 2, MidpointRounding.AwayFromZero),
                HourlyNetSales = Math.Round(hourlyNetSales, 2, MidpointRounding.AwayFromZero),
                LaborPercentage = Math.Round(laborPercentage, 2),
                LaborProductivity = Math.Round(laborProductivity, 2),
                TotalLaborCost = Math.Round(totalLaborCost, 2, MidpointRounding.AwayFromZero),
                TotalNetSales = Math.Round(totalNetSales, 2, MidpointRounding.AwayFromZero),
            };
        }

        /// <summary>
        /// Sales per labor hour, e.g. 600 / 40 = 15. Zero hours yields 0 instead of dividing by
        /// zero.
        /// </summary>
        private static decimal LaborProd(decimal netSales, decimal laborHours)
        {
            decimal result;

            if (laborHours != 0)
                result = netSales / laborHours;
            else
                result = 0;
            return result;
        }

        /// <summary>
        /// Labor cost as a fraction of net sales. Zero sales yields 0 instead of dividing by zero.
        /// </summary>
        private static decimal LaborPct(decimal laborCost, decimal netSales)
        {
            decimal result;

            if (netSales != 0)
                result = laborCost / netSales;
            else
                result = 0;
            return result;
        }

        /// <summary>
        /// Builds payroll per processor for all userIds, then keeps the pay records whose business
        /// date falls within startDate..endDate. Both ends are inclusive and only the date part is
        /// compared.
        /// </summary>
        private IEnumerable<PayRecord> GetPayrecords(DateTime startDate, DateTime endDate, IEnumerable<LaborProcessor> laborProcessor, IReadOnlyCollection<Guid> userIds, IReadOnlyDictionary<Guid, string> jobNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
            try
            {
                var payrecords = new List<PayRecordSummary>();

                foreach (LaborProcessor processor in laborProcessor)
                {
                    List<PayRecordSummary> processorPayroll = GetPayroll(processor, userIds, jobNamesById, userNamesById, keyCodesByUserId);
                    payrecords.AddRange(processorPayroll);
                }
                var payrecordWithinDateRange = new List<PayRecord>();
                foreach (var record in payrecords)
                {
                    payrecordWithinDateRange.AddRange(record.PayRecords.Where(o => o.BusinessDateTime.Date >= startDate.Date).Where(o => o.BusinessDateTime.Date <= endDate.Date));
                }
                return payrecordWithinDateRange;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Keeps only records whose UserId is in userIds.
        /// </summary>
        private IEnumerable<PayRecord> GetPayrecordsForUsers(DateTime startDate, DateTime endDate, IEnumerable<LaborProcessor> laborProcessor, IReadOnlyCollection<Guid> userIds, IReadOnlyDictionary<Guid, string> jobNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
        {
            return GetPayrecords(startDate, endDate, laborProcessor, userIds, jobNamesById, userNamesById, keyCodesByUserId).Where(payRecord => userIds.Contains(payRecord.UserId)).ToList();
        }

        /// <summary>
        /// Sums hours and pay only; tips and sales are not part of this summary.
        /// </summary>
        private void PopulateLaborSummary(DateTime startDate, DateTime endDate, IEnumerable<PayRecord> payRecords, LaborSummary laborSummary)
        {
            laborSummary.StartBusinessDate = startDate;
            laborSummary.EndBusinessDate = endDate;
            foreach (var payRecord in payRecords)
            {
                laborSummary.RegularHours += payRecord.RegularHours;
                laborSummary.OvertimeHours += payRecord.OvertimeHours;
                laborSummary.DoubletimeHours += payRecord.DoubletimeHours;
                laborSummary.RegularPay += payRecord.RegularPay;
                laborSummary.OvertimePay += payRecord.OvertimePay;
                laborSummary.DoubleTimePay += payRecord.DoubleTimePay;
                laborSummary.TotalHours += payRecord.TotalHours;
                laborSummary.TotalPay += payRecord.TotalPay;
            }
        }

        /// <summary>
        /// Every requested user gets an entry, which is empty when the processor returns no weeks.
        /// Weeks and days are flattened into one list of job records. A duplicate user id makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private static Dictionary<Guid, List<DailyLaborJobRecord>> GetDailyLaborJobRecordsDictionary(LaborProcessor laborProcessor, IEnumerable<Guid> userIds)
        {
            var weeklyLabours = new Dictionary<Guid, List<DailyLaborJobRecord>>();
            foreach (var userId in userIds)
            {
                weeklyLabours.Add(userId, new List<DailyLaborJobRecord>());
                // Hour values are produced with the configured TimeRecordDecimalPlaces.
                List<WeeklyLaborRecord> weeklyLaborRecords = laborProcessor.GetWeeklyLaborRecordsByEmployee(userId, ServerSystemSetting.TimeRecordDecimalPlaces);

                foreach (WeeklyLaborRecord weeklyLaborRecord in weeklyLaborRecords)
                {
                    foreach (DailyLaborRecord dailyLaborRecord in weeklyLaborRecord.DailyLaborRecords)
                    {
                        weeklyLabours[userId].AddRange(dailyLaborRecord.DailyLaborJobRecords.ToList());
                    }
                }
            }
            return weeklyLabours;
        }
        
        /// <summary>
        /// Identity is taken from the first record. Null or empty input throws rather than
        /// producing a summary without a user.
        /// </summary>
        private static TimeRecordSummary GenerateTimeRecordSummary(List<TimeRecordWithPay> timeRecords)
        {
            var timeKeeping = new TimeRecordSummary();
            if (timeRecords == null)
            {
                Log.Error(Resource.ERROR_MethodDoesNotAcceptNull);
                throw new Exception(Resource.ERROR_MethodDoesNotAcceptNull);
            }

            if (timeRecords.Count == 0)
            {
                Log.Error(Resource.ERROR_MethodDoesNotAcceptEmptyCollection);
                throw new Exception(Resource.ERROR_MethodDoesNotAcceptEmptyCollection);
            }
            
            timeKeeping.TimeRecords.AddRange(timeRecords);
            timeKeeping.UserName = timeRecords.First().UserName;
            timeKeeping.UserKeyCode = timeRecords.First().UserKeyCode;
            timeKeeping.UserId = timeRecords.First().UserId;

            return timeKeeping;
        }

        /// <summary>
        /// Identity and StillOnClock come from the first record only. Hours, pay and declared tips
        /// are summed over all records, and null or empty input throws.
        /// </summary>
        private static PayRecordSummary GeneratePayRecordSummary(List<PayRecord> payRecords)
        {
            if (payRecords == null)
            {
                Log.Error(Resource.ERROR_MethodDoesNotAcceptNull);
                throw new Exception(Resource.ERROR_MethodDoesNotAcceptNull);
            }

            if (payRecords.Count == 0)
            {
                Log.Error(Resource.ERROR_MethodDoesNotAcceptEmptyCollection);
                throw new Exception(Resource.ERROR_MethodDoesNotAcceptEmptyCollection);
            }

            var payRecordSummary = new PayRecordSummary();

            payRecordSummary.PayRecords.AddRange(payRecords);

            payRecordSummary.UserName = payRecords.First().UserName;
            payRecordSummary.UserKeyCode = payRecords.First().UserKeyCode;
            payRecordSummary.UserId = payRecords.First().UserId;
            payRecordSummary.StillOnClock = payRecords.First().StillOnClock;

            foreach (var payRecord in payRecords)
            {
                payRecordSummary.RegularHours += payRecord.RegularHours;
                payRecordSummary.OvertimeHours += payRecord.OvertimeHours;
                payRecordSummary.DoubletimeHours += payRecord.DoubletimeHours;
                payRecordSummary.TotalHours += payRecord.TotalHours;
                payRecordSummary.RegularPay += payRecord.RegularPay;
                payRecordSummary.OvertimePay += payRecord.OvertimePay;
                payRecordSummary.DoubleTimePay += payRecord.DoubleTimePay;
                payRecordSummary.TotalPay += payRecord.TotalPay;
                payRecordSummary.DeclaredTips += payRecord.DeclaredTips;
            }
            
            return payRecordSummary;
        }
        
        /// <summary>
        /// Records are keyed on the full BusinessDate value, so job records on one day with
        /// differing time parts form separate PayRecords.
        /// </summary>
        private static IEnumerable<PayRecord> GeneratePayRecords(IEnumerable<DailyLaborJobRecord> dailyLaborJobRecords, Guid userId, IReadOnlyDictionary<Guid, string> jobNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
        {
            var payRecords = new Dictionary<DateTime, PayRecord>();
            foreach (DailyLaborJobRecord dailyLaborJobRecord in dailyLaborJobRecords)
            {

                if (!payRecords.ContainsKey(dailyLaborJobRecord.BusinessDate))
                {
                    payRecords.Add(dailyLaborJobRecord.BusinessDate, new PayRecord { BusinessDate = dailyLaborJobRecord.BusinessDate.ToShortDateString(), BusinessDateTime = dailyLaborJobRecord.BusinessDate });
                }
                
                // User fields and StillOnClock on the day's record end up as those of the last job
                // record added for that date. Hours, pay and tips accumulate.
                PopulatePayRecord(GenerateTimeRecordWithPay(dailyLaborJobRecord, userId, jobNamesById, userNamesById, keyCodesByUserId), payRecords[dailyLaborJobRecord.BusinessDate]);
            }

            return payRecords.Values.ToList();
        }
        
        /// <summary>
        /// Names and key codes fall back to Resource.UNKNOWN when the id is not in the lookup.
        /// </summary>
        private static TimeRecordWithPay GenerateTimeRecordWithPay(DailyLaborJobRecord dailyLaborJobRecord, Guid userId, IReadOnlyDictionary<Guid, string> jobNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
        {
            var timeRecordToReturn = new TimeRecordWithPay
            {
                JobName = jobNamesById.ContainsKey(dailyLaborJobRecord.JobId) ? jobNamesById[dailyLaborJobRecord.JobId] : Resource.UNKNOWN,
                JobId = dailyLaborJobRecord.JobId,
                UserName = userNamesById.ContainsKey(userId) ? userNamesById[userId] : Resource.UNKNOWN,
                UserId = userId,
                UserKeyCode = keyCodesByUserId.ContainsKey(userId) ? keyCodesByUserId[userId] : Resource.UNKNOWN,
                ClockInId = dailyLaborJobRecord.ClockInId,
                BreakLogs = MapBreakLogs(dailyLaborJobRecord.BreakLogs, userNamesById),
                BreakRecords = processBreakRecords(dailyLaborJobRecord.BreakLogs),
            };

            PopulateTimeOnClock(dailyLaborJobRecord, timeRecordToReturn);
            PopulateTime(dailyLaborJobRecord, timeRecordToReturn);
            PopulateHours(dailyLaborJobRecord, timeRecordToReturn);
            PopulatePay(dailyLaborJobRecord, timeRecordToReturn);
            PopulateSalesAndTips(dailyLaborJobRecord, timeRecordToReturn);

            return timeRecordToReturn;
        }
        /// <summary>
        /// Builds break records from the notifications, matching on the schedule formatted to the
        /// minute. Notifications scheduled at or after DateTime.Now are ignored, so the result
        /// depends on when the report runs.
        /// </summary>
        private static List<BreakRecord> processBreakRecords(List<BreakNotification> notifications)
        {
            List<BreakRecord> breakRecords = new List<BreakRecord>();
            foreach (BreakNotification notification in notifications.Where(s => s.Schedule < DateTime.Now && !s.AlertType.Equals(CyvoFen.Core.DTO.Reporting.Labor.BreakAlertType.TimeLog)).ToList())
            {
                var breakSchedDate = notification.Schedule.ToString("dd/MM/yyyy");
                var breakSchedTime = notification.Schedule.ToString("h:mm tt");

                // An open match has the same schedule date and minute, the same break type, and no
                // ClockOutDate yet. When several match, the one with the latest Timestamp wins.
                var breakRecord = breakRecords.OrderByDescending(s => s.Timestamp).FirstOrDefault(s => s.BreakScheduleDate.Equals(breakSchedDate) && s.BreakScheduleTime.Equals(breakSchedTime)
                    && s.BreakType.Equals((int)notification.BreakType) && s.ClockOutDate == null);

                // A scheduled notification adds a "Missing" record only when no open record
                // matches. An existing match is left unchanged.
                if (notification.AlertType != CyvoFen.Reporting.BI.DTO.TimeClock.BreakAlertType.TimeLog)
                {
                    if (breakRecord == null)
                    {
                        breakRecord = new BreakRecord();
                        breakRecord.BreakName = notification.BreakName;
                        breakRecord.BreakId = notification.BreakId;
                        breakRecord.BreakScheduleDate = breakSchedDate;
                        breakRecord.BreakScheduleTime = breakSchedTime;
                        breakRecord.BreakType = (int)notification.BreakType;

                        // Both sides start as violations and stay so unless a later time log fills
                        // them in.
                        breakRecord.ClockInViolation = true;
                        breakRecord.ClockOutViolation = true;

                        breakRecord.ClockInRemarks = String.Format("Missing: {0}", notification.BreakName);
                        breakRecord.ClockOutRemarks = String.Format("Missing: {0}", notification.BreakName);
                        breakRecord.Timestamp = notification.TimeStamp;

                        breakRecords.Add(breakRecord);
                    }
                }
                else
                {
                    String timeStampDate = notification.TimeStamp.ToString("dd/MM/yyyy");
                    String timeStampTime = notification.TimeStamp.ToString("h:mm tt");
                    // Only the exact, case-sensitive message "clockout" counts as a clock-out. Any
                    // other message is treated as a clock-in.
                    bool isClockOut = notification.Message.Equals("clockout");

                    // A clock-in pairs with the latest record of the same break type that already
                    // has a ClockOutDate, replacing the schedule-based match. A clock-out keeps
                    // the open match found above.
                    if (!isClockOut)
                    {
                        breakRecord = breakRecords.OrderByDescending(s => s.Timestamp).FirstOrDefault(s =>
                                                                         s.BreakType.Equals((int)notification.BreakType) &&
                                                                         s.ClockOutDate != null);
                    }

                    // With no record to pair with, a standalone time-log record is started. It
                    // holds only the side this notification supplies, and its duration stays "-"
                    // until the other side is set.
                    if (breakRecord == null)
                    {
                        breakRecord = new BreakRecord();
                        breakRecord.IsTimeLog = true;
                        breakRecord.BreakName = "";
                        breakRecord.BreakId = 0;
                        breakRecord.BreakScheduleDate = breakSchedDate;
                        breakRecord.BreakScheduleTime = breakSchedTime;
                        breakRecord.BreakType = (int)notification.BreakType;

                        breakRecord.ClockInViolation = true;
                        breakRecord.ClockOutViolation = true;

                        breakRecord.Timestamp = notification.TimeStamp;
                        breakRecord.ClockInRemarks = "";
                        breakRecord.ClockOutRemarks = "";

                        if (isClockOut)
                        {
                            breakRecord.ClockOutDate = timeStampDate;
                            breakRecord.ClockOutTime = timeStampTime;
                        }
                        else
                        {
                            breakRecord.ClockInDate = timeStampDate;
                            breakRecord.ClockInTime = timeStampTime;
                        }

                        breakRecords.Add(breakRecord);
                    }
                    else
                    {
                        int breakRecordIndex = breakRecords.IndexOf(breakRecord);

                        // When parsing fails, the out value is DateTime.MinValue, and the
                        // comparisons below use it as is.
                        if (!DateTime.TryParseExact(breakRecord.BreakScheduleDate + " " + breakRecord.BreakScheduleTime, String.Format("{0} {1}", "dd/MM/yyyy", "h:mm tt"),
                        System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out DateTime bsDate))
                        { }

                        if (isClockOut)
                        {
                            if (!DateTime.TryParseExact(timeStampDate + " " + timeStampTime, String.Format("{0} {1}", "dd/MM/yyyy", "h:mm tt"),
                            System.Globalization.CultureInfo.InvariantCulture,
                            System.Globalization.DateTimeStyles.None, out DateTime ciDate))
                            { }
                            breakRecord.ClockOutDate = timeStampDate;
                            breakRecord.ClockOutTime = timeStampTime;
                            // Minutes is the 0–59 component of the span, not TotalMinutes. A span
                            // of 1 h 5 min gives 5, exactly 2 h gives 0, and a negative span gives
                            // a value of 0 or less.
                            breakRecord.ClockOutViolation = ciDate.Subtract(bsDate).Minutes > 0;
                            breakRecord.ClockOutRemarks = (breakRecord.ClockOutViolation ? String.Format("Late: {0}", notification.BreakName) : "");
                            breakRecord.ClockInRemarks = "";
                        }
                        else
                        {

                            // Here ciDate is parsed from the record's existing clock-out, so the
                            // clock-in violation compares that clock-out with the schedule.
                            if (!DateTime.TryParseExact(breakRecord.ClockOutDate + " " + breakRecord.ClockOutTime, String.Format("{0} {1}", "dd/MM/yyyy", "h:mm tt"),
                            System.Globalization.CultureInfo.InvariantCulture,
                            System.Globalization.DateTimeStyles.None, out DateTime ciDate))
                            { }
                            breakRecord.ClockInDate = timeStampDate;
                            breakRecord.ClockInTime = timeStampTime;
                            breakRecord.ClockInViolation = ciDate.Subtract(bsDate).Minutes > 0;
                            breakRecord.ClockInRemarks = (breakRecord.ClockInViolation ? String.Format("Late: {0}", notification.BreakName) : "");
                        }

                        // Writes the updated record back at the position where it was found.
                        breakRecords[breakRecordIndex] = breakRecord;
                    }

                    // Recomputed after every time log, so the duration follows the latest pair of
                    // times.
                    breakRecord.Duration = GetBreakDuration(breakRecord);
                }
            }
            return breakRecords;
        }

        /// <summary>
        /// Returns the hours from clock-out to clock-in, formatted with TimeRecordDecimalPlaces, or
        /// "-" while either side is incomplete. For example, out at 1:00 PM and in at 1:30 PM with
        /// 2 places gives "0.50".
        /// </summary>
        private static String GetBreakDuration(BreakRecord breakRecord)
        {
            if (String.IsNullOrEmpty(breakRecord.ClockInDate) || String.IsNullOrEmpty(breakRecord.ClockInTime) || String.IsNullOrEmpty(breakRecord.ClockOutDate) || String.IsNullOrEmpty(breakRecord.ClockOutTime))
            {
                return "-";
            }

            // "d/M/yyyy" also accepts the zero-padded "dd/MM/yyyy" strings written above.
            // ParseExact throws if a stored value does not fit the pattern.
            DateTime clockInDt = DateTime.ParseExact(String.Format("{0} {1}", breakRecord.ClockInDate, breakRecord.ClockInTime), "d/M/yyyy h:mm tt", System.Globalization.CultureInfo.InvariantCulture);
            DateTime clockOutDt = DateTime.ParseExact(String.Format("{0} {1}", breakRecord.ClockOutDate, breakRecord.ClockOutTime), "d/M/yyyy h:mm tt", System.Globalization.CultureInfo.InvariantCulture);

            // Clock-in minus clock-out, because the break starts at clock-out and ends at
            // clock-in.
            return (clockInDt - clockOutDt).TotalHours.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces);
        }

        /// <summary>
        /// Maps every notification one to one. Any alert type other than a break-time notification
        /// or a break-time alert becomes TimeLog.
        /// </summary>
        private static List<BreakLog> MapBreakLogs(List<BreakNotification> notifications, IReadOnlyDictionary<Guid, string> userNamesById)
        {
            var retValue = new List<BreakLog>();
            foreach (var breakNotification in notifications)
            {
                var breakLog = new BreakLog
                {
                    BreakId = breakNotification.BreakId,
                    BreakName = breakNotification.BreakName ?? "",
                    IsAcknowledgedByManager = breakNotification.IsAcknowledgedByManager,
                    IsAcknowledgedByUser = breakNotification.AcknowledgedByUser,
                    Message = breakNotification.Message,
                    PunchId = breakNotification.PunchId,
                    Schedule = breakNotification.Schedule,
                    Timestamp = breakNotification.TimeStamp.ToString("dd/MM/yyyy hh:mm:ss tt")
                };

                if (breakNotification.AlertType == CyvoFen.Reporting.BI.DTO.TimeClock.BreakAlertType.BreakTimeNotification)
                {
                    breakLog.BreakAlertType = CyvoFen.Core.DTO.Reporting.Labor.BreakAlertType.Warning;
                }
                else if (breakNotification.AlertType == CyvoFen.Reporting.BI.DTO.TimeClock.BreakAlertType.BreakTimeAlert)
                {
                    breakLog.BreakAlertType = CyvoFen.Core.DTO.Reporting.Labor.BreakAlertType.Violation;
                }
                else
                {
                    breakLog.BreakAlertType = CyvoFen.Core.DTO.Reporting.Labor.BreakAlertType.TimeLog;
                }

                // A manager name is set only for a non-empty id that is found in userNamesById;
                // otherwise it is empty.
                if (breakNotification.AcknowledgedByManager != Guid.Empty && userNamesById.ContainsKey(breakNotification.AcknowledgedByManager))
                {
                    breakLog.ManagerName = userNamesById.ContainsKey(breakNotification.AcknowledgedByManager) ? userNamesById[breakNotification.AcknowledgedByManager] : Resource.UNKNOWN;
                }
                else
                {
                    breakLog.ManagerName = string.Empty;
                }
                retValue.Add(breakLog);
            }
            return retValue;
        }

        private static void PopulatePayRecord(TimeRecordWithPay timeRecordWithPay, PayRecord payRecord)
        {
            payRecord.UserName = timeRecordWithPay.UserName;
            payRecord.UserKeyCode = timeRecordWithPay.UserKeyCode;
            payRecord.UserId = timeRecordWithPay.UserId;
            payRecord.StillOnClock = timeRecordWithPay.StillOnClock;
            payRecord.RegularHours += timeRecordWithPay.RegularHours;
            payRecord.OvertimeHours += timeRecordWithPay.OvertimeHours;
            payRecord.DoubletimeHours += timeRecordWithPay.DoubletimeHours;
            payRecord.TotalHours += timeRecordWithPay.TotalHours;
            payRecord.RegularPay += timeRecordWithPay.RegularPay;
            payRecord.OvertimePay += timeRecordWithPay.OvertimePay;
            payRecord.DoubleTimePay += timeRecordWithPay.DoubleTimePay;
            payRecord.TotalPay += timeRecordWithPay.TotalPay;
            payRecord.DeclaredTips += timeRecordWithPay.DeclaredTips;
        }

        private static void PopulateTimeOnClock(DailyLaborJobRecord dailyLaborJobRecord, IStillOnClock stillOnClockRecord)
        {
            stillOnClockRecord.StillOnClock = dailyLaborJobRecord.StillOnClock;
        }

        /// <summary>
        /// Dates and times are formatted with the current culture's short patterns.
        /// </summary>
        private static void PopulateTime(DailyLaborJobRecord dailyLaborJobRecord, ITimeRecord timeRecord)
        {
            timeRecord.ClockInDate = dailyLaborJobRecord.InTime.Date.ToShortDateString();
            timeRecord.ClockInTime = dailyLaborJobRecord.InTime.ToShortTimeString();
            timeRecord.ClockOutDate = dailyLaborJobRecord.OutTime.Date.ToShortDateString();
            timeRecord.ClockOutTime = dailyLaborJobRecord.OutTime.ToShortTimeString();
        }

        /// <summary>
        /// Overtime is OverTime1 + WeeklyOverTime + SeventhDay1, and double time is OverTime2 +
        /// SeventhDay2, both converted to double. For example, 8 regular, 1.5 + 0.5 + 0 overtime
        /// and 1 double time give 11 total hours.
        /// </summary>
        private static void PopulateHours(DailyLaborJobRecord dailyLaborJobRecord, IHoursRecord hoursRecord)
        {
            hoursRecord.RegularHours = (double)dailyLaborJobRecord.RegularTime;
            hoursRecord.OvertimeHours = (double)(dailyLaborJobRecord.OverTime1 + dailyLaborJobRecord.WeeklyOverTime + dailyLaborJobRecord.SeventhDay1);
            hoursRecord.DoubletimeHours = (double)(dailyLaborJobRecord.OverTime2 + dailyLaborJobRecord.SeventhDay2);
            hoursRecord.TotalHours = hoursRecord.RegularHours + hoursRecord.DoubletimeHours + hoursRecord.OvertimeHours;
        }

        /// <summary>
        /// TotalPay is recomputed from the three parts, e.g. 120 + 27 + 18 = 165.
        /// </summary>
        private static void PopulatePay(DailyLaborJobRecord dailyLaborJobRecord, IPayRecord payRecord)
        {
            payRecord.RegularPay = dailyLaborJobRecord.RegularPay;
            payRecord.OvertimePay = dailyLaborJobRecord.OverTimePay;
            payRecord.DoubleTimePay = dailyLaborJobRecord.DoubleTimePay;
            payRecord.TotalPay = payRecord.RegularPay + payRecord.OvertimePay + payRecord.DoubleTimePay;
        }

        private static void PopulateSalesAndTips(DailyLaborJobRecord dailyLaborJobRecord, ISalesAndTip salesAndTipRecord)
        {
            salesAndTipRecord.DeclaredTips = dailyLaborJobRecord.DeclaredTip;
        }
    }
}
