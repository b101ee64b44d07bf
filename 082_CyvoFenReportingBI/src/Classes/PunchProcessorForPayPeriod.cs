/*
 * Turns a set of punches for a pay period into labor records and hour and pay totals. Punches are
 * trimmed to the period and paired into clock-in/clock-out spans, and each span is split into one
 * job record per business day. Job records are grouped into daily records with daily overtime,
 * then into seven-day weekly records, where the weekly and seventh-day rules move hours between
 * categories. Both constructors set the overtime rule fields first and then run MainProc, which
 * also rounds, prices each job record and spreads its time and pay over clock hours. Each step
 * changes the records built by the step before it, so the order of calls in MainProc has to be
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using log4net;
using lib = CyvoFen.Reporting.BI.Labor;
using NodaTime;
using Punch = CyvoFen.Reporting.BI.DTO.TimeClock.Punch;
using CyvoFen.Reporting.BI.DTO.Labor;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using CyvoFen.Reporting.BI.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace CyvoFen.Reporting.BI.Classes
{

    /// <summary>
    /// Calculates worked time and pay for a pay period from punch data.
    /// 
    /// In lieu of a different strategy this calculator is based on the following design decisions:
    /// 1.  All calculations are generated from DailyLaborJobRecords.  These are "buckets" of time that are calculated as atomically as possible
    /// 2.  From there the DailyLaborJobRecords are translated into DailyLaborRecords which organizes the DailyLaborJobRecords per day which are then rolled up into
    /// the third and final calculation sets, the WeeklyLaborRecords.
    /// 3.  Pay is calculated simultaneously with generation of DailyLaborJobRecords, DailyLaborRecords, and WeeklyLaborRecords.
    /// </summary>   
    public class PunchProcessorForPayPeriod : IPunchProcessorForPayPeriod
    {                                
        #region private variables

        /// <summary>
        /// Seventh-day rule switches, copied from the overtime rules and read in
        /// GenerateWeeklyLaborRecord; having only the second one on throws once a seventh worked
        /// day is reached.
        /// </summary>
        bool _7ThDay = false;
        bool _7ThDay2 = false;        
        List<DailyLaborJobRecord> _dailyLaborJobRecords;
        List<DailyLaborRecord> _dailyLaborRecords;
        /// <summary>
        /// The starting values of the rule fields are overwritten by SetOvertimeRules in both
        /// constructors before any record is built.
        /// </summary>
        decimal _dailyOvertime1Threshold = 24m;
        decimal _dailyOvertime1Multiplier = 1.0m;
        /// <summary>
        /// Holds the width of the OverTime1 band in hours, not an hour of the day; SetOvertimeRules
        /// stores the tier-2 threshold minus the tier-1 threshold here.
        /// </summary>
        decimal _dailyOvertime2Threshold = 24m;                
        decimal _dailyOvertime2Multiplier = 1.0m;  
        /// <summary>
        /// Period totals, added up once in MainProc and read through the hour properties:
        /// OverTime1, weekly overtime and seventh-day tier 1 go to _overTime, and OverTime2 and
        /// seventh-day tier 2 go to _doubleTime.
        /// </summary>
        decimal _doubleTime;   
        decimal _overTime;      
        decimal _regularTime;                
        /// <summary>
        /// Weekly cap on regular hours, 168 when weekly overtime is off. PostProcessing also uses
        /// it as the limit for its running total within each week.
        /// </summary>
        decimal _weeklyOvertimeThreshold = 24m * 7m;
        decimal _weeklyOvertimeMultiplier = 1.0m;                
        decimal _7ThDayMultiplier = 1.0m;
        /// <summary>
        /// Hours on a seventh worked day that stay SeventhDay1 before the rest becomes SeventhDay2;
        /// values of zero or less turn the split off.
        /// </summary>
        decimal _7ThDay2Threshold = 24m;
        decimal _7ThDay2Multiplier = 1.0m;
        List<WeeklyLaborRecord> _weeklyLaborRecords;

        //logger
        private static readonly ILog Log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region initialize
        /// <summary>
        /// Initialize the class instance objects
        /// </summary>
        void Initialize()
        {
            // Gives the result lists empty values; MainProc replaces each of them with the lists
            // it generates.
            _dailyLaborJobRecords = new List<DailyLaborJobRecord>();
            _dailyLaborRecords = new List<DailyLaborRecord>();
            _weeklyLaborRecords = new List<WeeklyLaborRecord>();            
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs with no punches and no pay rates, so no job or daily records result, the weekly
        /// list holds only blank records (one per seven-day chunk plus one), and all hour totals
        /// stay zero.
        /// </summary>
        public PunchProcessorForPayPeriod(DateTime periodStartDate, DateTime periodEndDate, OvertimeRules overtimeRules, int decimalPlaces)
        {
            Initialize();
            SetOvertimeRules(overtimeRules);
            MainProc(periodStartDate, periodEndDate, new Dictionary<Guid, List<PayRate>>(), new List<Punch>(), decimalPlaces);            
        }
        
        /// <summary>
        /// Processes the punches of a pay period into labor records
        /// </summary>
        /// <param name="periodStartDate">The start date of the current pay period</param>
        /// <param name="periodEndDate">The end date of the current pay period</param>
        /// <param name="payRateByJobId">All the pay rates for all jobs that have employee has worked at this period</param>
        /// <param name="activePunches">All punches for this pay period</param>
        /// <param name="decimalPlaces">The decimal place tolerance (probably 2) that the calculations should be performed to</param>
        /// <param name="generatePunchOutForUsersStillOnClock">Generate virtual punches so we can show hours while on the clock</param>
        public PunchProcessorForPayPeriod(DateTime periodStartDate, DateTime periodEndDate, Dictionary<Guid, 
                List<PayRate>> payRateByJobId, IEnumerable<Punch> activePunches, 
            OvertimeRules overtimeRules, int decimalPlaces, bool generatePunchOutForUsersStillOnClock = true,bool isFromGetTimeKeeping=false)
        {
            Initialize();
            // The rules must be set before MainProc, because GenerateDailyLaborRecord and
            // GenerateWeeklyLaborRecord read the rule fields while they build records.
            SetOvertimeRules(overtimeRules);
            // generatePunchOutForUsersStillOnClock adds a punch-out at the current time for a
            // trailing open clock-in. isFromGetTimeKeeping selects the pairing that leaves all
            // break punches out of the pairs and measures unpaid breaks inside each span.
            MainProc(periodStartDate, periodEndDate, payRateByJobId, activePunches, decimalPlaces, generatePunchOutForUsersStillOnClock, isFromGetTimeKeeping);
        }

        /// <summary>
        /// Runs the whole pipeline in a fixed order: groom, split into clock-ins and clock-outs,
        /// build job records, then daily records, then weekly records (a step that also rounds and
        /// post-processes), then totals, pay and the hourly breakdown. Pay is computed after
        /// rounding, so it uses rounded hours.
        /// </summary>
        private void MainProc(DateTime periodStartDate, DateTime periodEndDate, Dictionary<Guid, List<PayRate>> payRateByJobId, IEnumerable<Punch> activePunches, int decimalPlaces, bool generatePunchOutForUsersStillOnClock = true, bool isFromGetTimeKeeping=false)
        {            
            // A partial final day counts as a whole day; days at or after this index get no daily
            // record.
            int numberOfDaysInPeriod = (int)Math.Ceiling((periodEndDate - periodStartDate).TotalDays);
            // Decides only whether a punch-out is generated at the current time for a trailing
            // clock-in that has no clock-out.
            bool stillOnClock = false;

            // Punches that reach across the period start or end are moved onto those boundaries
            // before pairing, and punches wholly outside the period are dropped.
            activePunches = GroomPunches(periodStartDate, periodEndDate, activePunches);

            List<Punch> clockIns;
            List<Punch> clockOuts;

            // GetClockIns declares its out parameters in the order (clockOuts, clockIns). Bound by
            // position, the local clockIns therefore receives the clock-out punches and the local
            // clockOuts receives the clock-in punches. The test below is true when there are more
            // clock-ins than clock-outs, and the calls below pass the clock-in list first.
            GetClockIns(activePunches, out clockIns, out clockOuts);
            if (clockOuts.Count > clockIns.Count)
            {
                stillOnClock = true;
            }

            // Either generator returns job records whose DayNumber counts business days from the
            // period start; a span that crosses business days yields one record per day it
            // touches.
            _dailyLaborJobRecords = isFromGetTimeKeeping 
                ? GenerateDailyLaborJobRecordsForTimeKeeping(clockOuts, clockIns, payRateByJobId, periodStartDate, stillOnClock, generatePunchOutForUsersStillOnClock) 
                : GenerateDailyLaborJobRecords(clockOuts, clockIns, payRateByJobId, periodStartDate, stillOnClock, generatePunchOutForUsersStillOnClock);  
            
            // Only job records with a DayNumber from 0 to numberOfDaysInPeriod - 1 reach a daily
            // record. Days without job records get no record, so the list can be shorter than the
            // period.
            _dailyLaborRecords = GenerateDailyLaborRecords(numberOfDaysInPeriod, _dailyLaborJobRecords, decimalPlaces);
            // Moves hours into the weekly and seventh-day categories on the daily and job records
            // in place, rounds them and runs PostProcessing, so this call also changes the daily
            // list built above.
            _weeklyLaborRecords = GenerateWeeklyLaborRecords(numberOfDaysInPeriod, periodStartDate, _dailyLaborRecords, decimalPlaces);


            // Weekly overtime enters the totals here through the weekly OverTime1, and the daily
            // WeeklyOverTime is not added below, so each weekly overtime hour is counted once.
            foreach (WeeklyLaborRecord record in _weeklyLaborRecords)
            {
                _overTime += record.OverTime1;
                _doubleTime += record.DoubleTime;
            }

            // Seventh-day hours come only from the daily records; the weekly SeventhDay1 and
            // SeventhDay2 sums are not added as well.
            foreach (DailyLaborRecord record in _dailyLaborRecords)
            {
                _regularTime += record.RegularTime;
                _overTime += record.OverTime1;
                _overTime += record.SeventhDay1;
                _doubleTime += record.OverTime2;
                _doubleTime += record.SeventhDay2;
            }

            // Pay is added to each job record after all time categories are final. Each call adds
            // onto the record's pay fields, so it has to run once per record.
            foreach (var jobRecord in _dailyLaborJobRecords)
            {
                UpdatePayData(jobRecord, _dailyOvertime1Multiplier, _dailyOvertime2Multiplier, _weeklyOvertimeMultiplier, _7ThDayMultiplier, _7ThDay2Multiplier, decimalPlaces);
            }

            // Needs the pay values from UpdatePayData, because the pay in each hourly bucket is a
            // share of the record's pay for that category.
            UpdateHourlyLabor(_dailyLaborJobRecords, decimalPlaces);
        }

        #endregion

        #region Rounding

        /// <summary>
        /// Called from GenerateWeeklyLaborRecords after the weekly split and before PostProcessing,
        /// so the weekly threshold comparisons see unrounded hours and the PostProcessing
        /// corrections see rounded ones.
        /// </summary>
        void RoundDailyLaborRecords(List<DailyLaborRecord> dailyLaborRecords, List<WeeklyLaborRecord> weeklyLaborRecords, int decimalPlaces)
        {
            foreach (var dailyLaborRecord in dailyLaborRecords) { RoundDailyRecord(decimalPlaces, dailyLaborRecord); }
            foreach (var weeklyLaborRecord in weeklyLaborRecords) { RoundWeeklyRecord(decimalPlaces, weeklyLaborRecord); }
        }

        /// <summary>
        /// Weekly totals are rounded on their own and are not rebuilt from the rounded daily
        /// values.
        /// </summary>
        void RoundWeeklyRecord(int decimalPlaces, WeeklyLaborRecord weeklyLaborRecord)
        {
            weeklyLaborRecord.RegularTime = Round(weeklyLaborRecord.RegularTime, decimalPlaces);
            weeklyLaborRecord.OverTime1 = Round(weeklyLaborRecord.OverTime1, decimalPlaces);
            weeklyLaborRecord.DoubleTime = Round(weeklyLaborRecord.DoubleTime, decimalPlaces);
            weeklyLaborRecord.SeventhDay1 = Round(weeklyLaborRecord.SeventhDay1, decimalPlaces);
            weeklyLaborRecord.SeventhDay2 = Round(weeklyLaborRecord.SeventhDay2, decimalPlaces);
        }

        /// <summary>
        /// Rounds the daily totals and each of the day's job records. Because each value is rounded
        /// separately, the job values need not add up exactly to the rounded daily values.
        /// </summary>
        void RoundDailyRecord(int decimalPlaces, DailyLaborRecord dailyLaborRecord)
        {
            dailyLaborRecord.RegularTime = Round(dailyLaborRecord.RegularTime, decimalPlaces);
            dailyLaborRecord.OverTime1 = Round(dailyLaborRecord.OverTime1, decimalPlaces);
            dailyLaborRecord.OverTime2 = Round(dailyLaborRecord.OverTime2, decimalPlaces);
            dailyLaborRecord.SeventhDay1 = Round(dailyLaborRecord.SeventhDay1, decimalPlaces);
            dailyLaborRecord.SeventhDay2 = Round(dailyLaborRecord.SeventhDay2, decimalPlaces);
            dailyLaborRecord.WeeklyOverTime = Round(dailyLaborRecord.WeeklyOverTime, decimalPlaces);

            foreach (var dailyLaborJobRecord in dailyLaborRecord.DailyLaborJobRecords)
            {
                dailyLaborJobRecord.RegularTime = Round(dailyLaborJobRecord.RegularTime, decimalPlaces);
                dailyLaborJobRecord.OverTime1 = Round(dailyLaborJobRecord.OverTime1, decimalPlaces);
                dailyLaborJobRecord.OverTime2 = Round(dailyLaborJobRecord.OverTime2, decimalPlaces);
                dailyLaborJobRecord.SeventhDay1 = Round(dailyLaborJobRecord.SeventhDay1, decimalPlaces);
                dailyLaborJobRecord.SeventhDay2 = Round(dailyLaborJobRecord.SeventhDay2, decimalPlaces);
                dailyLaborJobRecord.WeeklyOverTime = Round(dailyLaborJobRecord.WeeklyOverTime, decimalPlaces);
            }
        }

        /// <summary>
        /// <param name="value">value to be rounded</param>
        /// <param name="decimalPlaces">the amount of decimal place to round to</param>
        /// </summary>
        decimal Round(decimal value, int decimalPlaces)
        {
            // Math.Round on a decimal rounds halves to the even digit by default, so 2.345 at two
            // places gives 2.34 and 2.355 gives 2.36.
            return Math.Round(value, decimalPlaces);
        }

        /// <summary>
        /// Chops off decimal places beyond the chop parameter
        /// </summary>
        /// <param name="value">value to be rounded</param>
        /// <param name="chop">the amount of decimal place to keep</param>
        decimal Chop(decimal value, int chop)
        {
            // Counts the digits after '.' in the value's string form and keeps the first chop of
            // them by cutting the string, without rounding; 1.2399 with chop 2 becomes 1.23.
            int decimalPlaceCount = value.ToString().Split(Convert.ToChar(".")).Count() > 1 ? value.ToString().Split(Convert.ToChar(".")).ToList().ElementAt(1).Length : 0;
            if (decimalPlaceCount > chop)
            {
                return decimal.Parse(value.ToString().Substring(0, value.ToString().Length - decimalPlaceCount + chop), NumberStyles.AllowDecimalPoint);
            }
            return value;
        }

        #endregion

        #region Weekly Labor Records        

        /// <summary>
        /// This is the main processing part that generates the weekly/daily periods
        /// </summary>
        /// <param name="numberOfDaysInPeriod">the number of days in the period dictated by periodStartDate and periodEndDate.</param>
        /// <param name="periodStartDate">Start date of the current pay period</param>                 
        List<WeeklyLaborRecord> GenerateWeeklyLaborRecords(int numberOfDaysInPeriod, DateTime periodStartDate, List<DailyLaborRecord> dailyLaborRecords, int decimalPlaces)
        {
            List<WeeklyLaborRecord> weeklyLaborRecords = new List<WeeklyLaborRecord>();

            // iterate each 7 day chunk
            int numberOfWeeklyPeriods = (numberOfDaysInPeriod / 7) + 1;
            // The period gives days / 7 + 1 chunks. A 14-day period gives 3, and the third has no
            // days, so GenerateWeeklyLaborRecord returns a blank record for it, which is still
            // added.
            for (int i = 0; i < numberOfWeeklyPeriods; i++)
            {
                // Chunk i covers days 7i through 7i + 6; chunk 1, for example, covers days 7 to
                // 13.
                var dailyLaborRecordsForWeek = dailyLaborRecords.Where(o => o.DayNumber >= i * 7 && o.DayNumber <= (i + 1) * 7 - 1).ToList();
                var weeklyLaborRecord = GenerateWeeklyLaborRecord(dailyLaborRecordsForWeek, periodStartDate, decimalPlaces);
                weeklyLaborRecords.Add(weeklyLaborRecord);

            }
            RoundDailyLaborRecords(dailyLaborRecords, weeklyLaborRecords, decimalPlaces);
            // Runs after rounding and corrects each week's job records so that their regular
            // hours, summed in job order, stop at the weekly threshold.
            PostProcessing(weeklyLaborRecords);
            return weeklyLaborRecords;
        }

        #endregion

        #region Daily Labor Records
        /// <summary>
        /// Groups the daily labor job records into one daily labor record for each day of the period that has records.
        /// </summary>
        /// <param name="numberOfDaysInPeriod">The number of days to generate records for</param>
        /// <param name="dailyLaborJobRecords">The job records of the period</param>
        List<DailyLaborRecord> GenerateDailyLaborRecords(int numberOfDaysInPeriod, IList<DailyLaborJobRecord> dailyLaborJobRecords, int decimalPlaces)
        {
            var result = new List<DailyLaborRecord>();

            for (var i = 0; i < numberOfDaysInPeriod; i++)
            {
                var dayNumber = i;
                // Job records keep their generated order within the day, and
                // ApplyDailyLaborToDailyJobLaborRecords later fills them in that order.
                var dailyLaborJobsForTheDay = dailyLaborJobRecords.Where(o => o.DayNumber == dayNumber).ToList();
                DailyLaborRecord dailyLaborRecord = GenerateDailyLaborRecord(dailyLaborJobsForTheDay, decimalPlaces);

                // GenerateDailyLaborRecord returns null only for a day with no job records.
                if (dailyLaborRecord != null)
                {
                    result.Add(dailyLaborRecord);
                }

            }

            return result;
        }

        /// <summary>
        /// Generate DaiLyLaborRecords from clock in and punch records
        /// </summary>
        /// <param name="clockIns"></param>
        /// <param name="clockOuts"></param>
        /// <param name="payRateByJobId"></param>
        /// <param name="periodStartDate"></param>      
        /// <param name="stillOnClock">This parameter doesn't need to be passed in since we call this method always with en equal amount of punches (clockIns/clockOuts) all the time now.  This value is actually unknown until you've reolved punch data</param>
        const bool SPLIT_PUNCH_AT_BUSINESS_DAY_END = true;
        List<DailyLaborJobRecord> GenerateDailyLaborJobRecords(IList<Punch> clockIns, IList<Punch> clockOuts, Dictionary<Guid, List<PayRate>> payRateByJobId, DateTime periodStartDate, bool stillOnClock = false, bool generatePunchOutForUsersStillOnClock = true, bool splitPunchAtBusinessDayEnd = SPLIT_PUNCH_AT_BUSINESS_DAY_END)
        {
            var result = new List<DailyLaborJobRecord>();

            // Paid-break punches are left out of the pairing, so time on a paid break falls inside
            // the surrounding span. Unpaid-break punches stay in the lists and are paired by index
            // like any other punch.
            var paidClockIns = clockIns.Where(c => c.BreakType != BreakType.Paid).ToList();
            var paidClockOuts = clockOuts.Where(c => c.BreakType != BreakType.Paid).ToList();

            for (var i = 0; i < paidClockIns.Count; i++)
            {
                // Clock-in i is paired with clock-out i of the filtered, time-ordered lists. A
                // clock-in with no clock-out at its index falls through to the branch below.
                if ((paidClockOuts.Count - 1) >= i)
                {
                    try
                    {
                        var unpaidBreakClockIns = new List<Punch>();
                        var unpaidBreakClockOuts = new List<Punch>();

                        // A clock-in marked Unpaid ends a break that began at the previous
                        // clock-out, so that gap is measured and stored on the record as one
                        // unpaid break. The gap lies outside the span passed to the record
                        // builder.
                        if (paidClockIns[i].BreakType == BreakType.Unpaid && (i - 1 >= 0))
                        {
                            unpaidBreakClockIns.Add(paidClockIns[i]);
                            unpaidBreakClockOuts.Add(paidClockOuts[i - 1]);
                            result.AddRange(GenerateDailyLaborJobRecords(paidClockIns[i], paidClockOuts[i], payRateByJobId, periodStartDate, false, GetUnpaidBreakTimespan(unpaidBreakClockIns, unpaidBreakClockOuts), unpaidBreakClockOuts.Count(), false));

                        }
                        else
                        {
                            // The record is built with no break data and is not flagged for time
                            // keeping.
                            result.AddRange(GenerateDailyLaborJobRecords(paidClockIns[i], paidClockOuts[i], payRateByJobId, periodStartDate, false, null, 0, false));
                        }


                    }
                    catch (Exception exc)
                    {
                        // Any pair that fails a check in the single-pair builder (wrong punch
                        // type, or a clock-out not after its clock-in) is logged and skipped, and
                        // processing continues with the next pair.
                        Log.Error(exc);
                    }
                }
                else if (stillOnClock & generatePunchOutForUsersStillOnClock && i == paidClockIns.Count - 1)
                {
                    // The generated punch-out uses the current local time, so the same punches
                    // give different hours on each run while the person is still on the clock.
                    DateTime punchOutDateTime = DateTime.Now;
                    var punchIn = paidClockIns[paidClockIns.Count - 1];
                    // The comparison puts the DateTime against a DateTimeOffset, so DateTime.Now
                    // is converted with the machine's local offset before it is compared.
                    if (punchOutDateTime <= punchIn.PunchDateTime)
                    {
                        //Lets say users lets say user punchses in and out within the same second.  We want the punch out to come after the punch in so we take predince.  Inc that is why we add 1.
                        punchOutDateTime = punchIn.PunchDateTime.DateTime.AddSeconds(1);
                    }

                    // The generated punch carries only a type, a user and a time; the record takes
                    // its job and rate from the clock-in.
                    var currentPunchOut = new Punch() { PunchType = PunchType.ClockOut, PunchByUserId = paidClockIns[i].PunchByUserId, PunchDateTime = punchOutDateTime };

                    // stillOnClock is passed as true so the resulting records are flagged as open.
                    result.AddRange(GenerateDailyLaborJobRecords(paidClockIns[i], currentPunchOut, payRateByJobId, periodStartDate, true, null, 0, false));
                }
            }

            return result;
        }


        List<DailyLaborJobRecord> GenerateDailyLaborJobRecordsForTimeKeeping(IList<Punch> clockIns, IList<Punch> clockOuts, Dictionary<Guid, List<PayRate>> payRateByJobId, DateTime periodStartDate, bool stillOnClock = false, bool generatePunchOutForUsersStillOnClock = true, bool splitPunchAtBusinessDayEnd = SPLIT_PUNCH_AT_BUSINESS_DAY_END)
        {
            var result = new List<DailyLaborJobRecord>();
            // Only punches with BreakType.None are paired here, so paid and unpaid break punches
            // both fall inside the surrounding span. Sorting makes the index pairing follow time
            // order.
            var paidClockIns = clockIns.OrderBy(c => c.PunchDateTime.DateTime).Where(c => c.BreakType == BreakType.None).ToList();
            var paidClockOuts = clockOuts.OrderBy(c => c.PunchDateTime.DateTime).Where(c => c.BreakType == BreakType.None).ToList();

            // Set when the filtered clock-ins outnumber the filtered clock-outs; a true value
            // passed in by the caller is kept either way.
            if (paidClockIns.Count() > paidClockOuts.Count())
            {
                stillOnClock = true;
            }

            for (var i = 0; i < paidClockIns.Count; i++)
            {
                if ((paidClockOuts.Count - 1) >= i)
                {
                    try
                    {
                        // Unpaid break punches whose time lies within this span, ends included,
                        // are collected. For example, a break out at 12:00 and back in at 12:30
                        // inside a 9:00–17:00 span gives 30 minutes and a count of 1.
                        var unpaidBreakClockIns = clockIns.Where(c => c.BreakType == BreakType.Unpaid && c.PunchDateTime >= paidClockIns[i].PunchDateTime && c.PunchDateTime <= paidClockOuts[i].PunchDateTime).ToList();
                        var unpaidBreakClockOuts = clockOuts.Where(c => c.BreakType == BreakType.Unpaid && c.PunchDateTime >= paidClockIns[i].PunchDateTime && c.PunchDateTime <= paidClockOuts[i].PunchDateTime).ToList();
                        if (unpaidBreakClockOuts.Any())
                        {
                            // Records are flagged for time keeping only when the span holds an
                            // unpaid break; spans without one are built as in
                            // GenerateDailyLaborJobRecords.
                            result.AddRange(GenerateDailyLaborJobRecords(paidClockIns[i], paidClockOuts[i], payRateByJobId, periodStartDate, false, GetUnpaidBreakTimespan(unpaidBreakClockIns, unpaidBreakClockOuts), unpaidBreakClockOuts.Count(), true));

                        }
                        else
                            result.AddRange(GenerateDailyLaborJobRecords(paidClockIns[i], paidClockOuts[i], payRateByJobId, periodStartDate, false, null, 0, false));
                    }
                    catch (Exception exc)
                    {
                        Log.Error(exc);
                    }
                }
                else if (stillOnClock & generatePunchOutForUsersStillOnClock && i == paidClockIns.Count - 1)
                {
                    DateTime punchOutDateTime = DateTime.Now;
                    var punchIn = paidClockIns[paidClockIns.Count - 1];
                    // Same guard as in GenerateDailyLaborJobRecords: if the current time is not
                    // after the clock-in, the punch-out is placed one second after it.
                    if (punchOutDateTime <= punchIn.PunchDateTime)
                    {
                        //Lets say users lets say user punchses in and out within the same second.  We want the punch out to come after the punch in so we take predince.  Inc that is why we add 1.
                        punchOutDateTime = punchIn.PunchDateTime.DateTime.AddSeconds(1);
                    }

                    var punchOut = new Punch() { PunchType = PunchType.ClockOut, PunchByUserId = paidClockIns[i].PunchByUserId, PunchDateTime = punchOutDateTime };
                    // Breaks are searched up to the generated punch-out. A break that is still
                    // running is measured to the current time by GetUnpaidBreakTimespan.
                    var unpaidBreakClockIns = clockIns.Where(c => c.BreakType == BreakType.Unpaid && c.PunchDateTime >= punchIn.PunchDateTime && c.PunchDateTime <= punchOut.PunchDateTime).ToList();
                    var unpaidBreakClockOuts = clockOuts.Where(c => c.BreakType == BreakType.Unpaid && c.PunchDateTime >= punchIn.PunchDateTime && c.PunchDateTime <= punchOut.PunchDateTime).ToList();

                    if (unpaidBreakClockOuts.Any())
                    {
                        result.AddRange(GenerateDailyLaborJobRecords(paidClockIns[i], punchOut, payRateByJobId, periodStartDate, true, GetUnpaidBreakTimespan(unpaidBreakClockIns, unpaidBreakClockOuts), 0, true));

                    }
                    else
                        result.AddRange(GenerateDailyLaborJobRecords(paidClockIns[i], punchOut, payRateByJobId, periodStartDate, true, null, 0, false));
                }
            }
            return result;
        }

        #endregion

        #region Pay/Hourly Labor Computation        

        /// <summary>
        /// Prices each category. Regular time is paid at Rate. Daily OverTime1, weekly overtime and
        /// seventh-day tier 1 go into OverTimePay with their own multipliers, and OverTime2 and
        /// seventh-day tier 2 go into DoubleTimePay. Example at Rate 20 with 8 regular hours and 2
        /// OverTime1 hours at 1.5: RegularPay 160, OverTimePay 60, TotalPay 220, TotalTime 10. A
        /// disabled rule has multiplier 0, so any hours in its category earn nothing.
        /// </summary>
        static void UpdatePayData(DailyLaborJobRecord dailyLaborJobRecord, decimal dailyOvertime1Multiplier, decimal dailyOvertime2Multiplier, decimal weeklyOvertimeMultiplier, decimal seventhDay1Multiplier, decimal seventhDay2Multiplier, int decimalPlaces)
        {
            dailyLaborJobRecord.RegularPay += CalculateRegularPay(dailyLaborJobRecord.RegularTime, dailyLaborJobRecord.Rate, decimalPlaces);
            dailyLaborJobRecord.OverTimePay += CalculateOvertimePay(dailyLaborJobRecord.OverTime1, dailyLaborJobRecord.Rate, dailyOvertime1Multiplier, decimalPlaces);
            dailyLaborJobRecord.OverTimePay += CalculateOvertimePay(dailyLaborJobRecord.WeeklyOverTime, dailyLaborJobRecord.Rate, weeklyOvertimeMultiplier, decimalPlaces);
            dailyLaborJobRecord.OverTimePay += CalculateOvertimePay(dailyLaborJobRecord.SeventhDay1, dailyLaborJobRecord.Rate, seventhDay1Multiplier, decimalPlaces);
            dailyLaborJobRecord.DoubleTimePay += CalculateOvertimePay(dailyLaborJobRecord.OverTime2, dailyLaborJobRecord.Rate, dailyOvertime2Multiplier, decimalPlaces);
            dailyLaborJobRecord.DoubleTimePay += CalculateOvertimePay(dailyLaborJobRecord.SeventhDay2, dailyLaborJobRecord.Rate, seventhDay2Multiplier, decimalPlaces);

            dailyLaborJobRecord.TotalPay = dailyLaborJobRecord.RegularPay + dailyLaborJobRecord.OverTimePay + dailyLaborJobRecord.DoubleTimePay;
            dailyLaborJobRecord.TotalTime = dailyLaborJobRecord.RegularTime + dailyLaborJobRecord.OverTime1 + dailyLaborJobRecord.OverTime2 + dailyLaborJobRecord.WeeklyOverTime + dailyLaborJobRecord.SeventhDay1 + dailyLaborJobRecord.SeventhDay2;
        }

        static decimal CalculateRegularPay(decimal totalHours, decimal baseRate, int decimalPlaces)
        {
            // Hours are rounded to decimalPlaces first and the product to two places: 7.456 hours
            // at 15 with 2 places is 7.46 × 15 = 111.90.
            return Math.Round(decimal.Round(totalHours, decimalPlaces) * baseRate, 2);
        }

        static decimal CalculateOvertimePay(decimal totalHours, decimal baseRate, decimal multiplier, int decimalPlaces)
        {
            // Rate and multiplier are multiplied first: 2.5 hours at 15 × 1.5 = 22.5 gives 56.25.
            return Math.Round(decimal.Round(totalHours, decimalPlaces) * (baseRate * multiplier), 2);
        }


        #endregion

        #region Overtime Rules

        void SetOvertimeRules(OvertimeRules overtimeRules)
        {
            // When a rule is disabled the threshold becomes the full day (24) or week (168) and
            // the multiplier 0, so the tier is never reached and contributes no pay; with only
            // daily tier 2 enabled, tier 1 takes the tier-2 threshold with a band of 0.
            _dailyOvertime1Threshold = overtimeRules.DailyOvertimeEnabled ? overtimeRules.DailyOvertimeHoursThreshold : (overtimeRules.DailyOvertime2Enabled ? overtimeRules.DailyOvertime2HoursThreshold : 24);
            _dailyOvertime1Multiplier = overtimeRules.DailyOvertimeEnabled ? overtimeRules.DailyOvertimeMultiplier : 0;
            // Example: daily overtime at 8 hours and tier 2 at 12 hours store a band of 12 - 8 =
            // 4, so a 14-hour day later splits into 8 regular, 4 OverTime1 and 2 OverTime2.
            _dailyOvertime2Threshold = (overtimeRules.DailyOvertime2Enabled ? overtimeRules.DailyOvertime2HoursThreshold - (overtimeRules.DailyOvertimeEnabled ? overtimeRules.DailyOvertimeHoursThreshold : overtimeRules.DailyOvertime2HoursThreshold) : 24);
            _dailyOvertime2Multiplier = overtimeRules.DailyOvertime2Enabled ? overtimeRules.DailyOvertime2Multiplier : 0;
            _weeklyOvertimeThreshold = overtimeRules.WeeklyOvertimeEnabled ? overtimeRules.WeeklyOvertimeHoursThreshold : 168;
            _weeklyOvertimeMultiplier = overtimeRules.WeeklyOvertimeEnabled ? overtimeRules.WeeklyOvertimeMultiplier : 0;
            // The seventh-day switches are copied as given; GenerateWeeklyLaborRecord checks
            // whether their combination is allowed.
            _7ThDay = overtimeRules.SeventhDayOvertimeEnabled;
            _7ThDayMultiplier = overtimeRules.SeventhDayOvertimeEnabled ? overtimeRules.SeventhDayOvertimeMultiplier : 0;
            _7ThDay2 = overtimeRules.SevenDayOvertime2Enabled;
            _7ThDay2Threshold = overtimeRules.SevenDayOvertime2Enabled ? overtimeRules.SeventhDayOvertime2HoursThreshold : 24;
            _7ThDay2Multiplier = overtimeRules.SevenDayOvertime2Enabled ? overtimeRules.SeventhDayOvertime2Multiplier : 0;
        }


        #endregion

        #region HourlyLabor

        /// <summary>
        /// Public entry that MainProc calls after pay is set. Each call adds into the hourly
        /// buckets, so calling it again on the same records adds the same amounts a second time.
        /// </summary>
        public void UpdateHourlyLabor(IEnumerable<DailyLaborJobRecord> dailyLaborJobRecords, int decimalPlaces)
        {
            foreach (var dailyLaborJobRecord in dailyLaborJobRecords)
            {
                UpdateHourlyLabor(dailyLaborJobRecord, decimalPlaces);
            }
        }

        /// <summary>
        /// Lays the record's hours out on the clock, starting at InTime: regular hours first, then
        /// all tier-1 overtime, then tier-2 time. Each segment is cut at whole clock hours and
        /// added to a bucket keyed by hour of day (0–23). Example: InTime 9:30 with 2 regular hours
        /// puts 0.5 in hour 9, 1 in hour 10 and the remaining 0.5 in hour 11, each with that share
        /// of RegularPay. Because the keys are hours of day, a record longer than a day adds into
        /// the same buckets again.
        /// </summary>
        void UpdateHourlyLabor(DailyLaborJobRecord dailyLaborJobRecord, int decimalPlaces)
        {
            // update regular
            DateTime markTime = new DateTime(dailyLaborJobRecord.InTime.Ticks);
            DateTime endTime = new DateTime(markTime.AddHours((double)dailyLaborJobRecord.RegularTime).Ticks);
            decimal totalRegularPay = dailyLaborJobRecord.RegularPay;
            decimal totalRegularTime = dailyLaborJobRecord.RegularTime;
            decimal computedRegularTime = 0.0m;
            // When RegularTime is zero or negative, endTime is at or before markTime and the loop
            // does not run.
            while (markTime < endTime)
            {
                if (!dailyLaborJobRecord.HourlyTimeAndPay.ContainsKey(markTime.Hour))
                {
                    dailyLaborJobRecord.HourlyTimeAndPay.Add(markTime.Hour, new TimeAndPay());
                }
                if (markTime.Hour == endTime.Hour)
                {

                    TimeSpan delta = endTime - markTime;
                    // The last piece, in the hour where the segment ends, takes whatever decimal
                    // time is left. This absorbs the rounding of earlier pieces, so the pieces add
                    // up to the segment total.
                    decimal deltaDecimal = totalRegularTime - computedRegularTime;

                    markTime = UpdateRegularTimeAndPay(dailyLaborJobRecord, markTime, totalRegularPay, delta, deltaDecimal, totalRegularTime);

                    computedRegularTime += deltaDecimal;
                }
                else
                {
                    TimeSpan currentTimeOfDay = markTime.TimeOfDay;
                    // Rounds the time of day up to the next whole hour. At 9:30 that gives 10:00;
                    // at exactly 10:00 the check below moves it to 11:00 so the piece is never
                    // empty.
                    TimeSpan nearestHour = TimeSpan.FromHours(Math.Ceiling(currentTimeOfDay.TotalHours));
                    if (nearestHour == currentTimeOfDay)
                    {
                        nearestHour = nearestHour.Add(new TimeSpan(1, 0, 0));
                    }
                    TimeSpan delta = nearestHour - currentTimeOfDay;
                    // The clock moves forward by the exact TimeSpan, while the hours recorded are
                    // rounded to decimalPlaces; 20 minutes, for example, is recorded as 0.33 at
                    // two places.
                    decimal deltaDecimal = (decimal)Math.Round(delta.TotalHours, decimalPlaces);

                    markTime = UpdateRegularTimeAndPay(dailyLaborJobRecord, markTime, totalRegularPay, delta, deltaDecimal, totalRegularTime);

                    computedRegularTime += deltaDecimal;
                }

            }

            decimal totalOvertimePay = dailyLaborJobRecord.OverTimePay;
            // The hourly overtime segment covers OverTime1, WeeklyOverTime and seventh-day tier 1,
            // matching what OverTimePay includes.
            decimal totalOverTime = dailyLaborJobRecord.OverTime1 + dailyLaborJobRecord.WeeklyOverTime + dailyLaborJobRecord.SeventhDay1;
            decimal computedOverTime = 0.0m;
            // The overtime segment starts where the regular segment stopped, so on the hourly
            // layout overtime always follows regular time.
            endTime = markTime.AddHours((double)dailyLaborJobRecord.OverTime1 + (double)dailyLaborJobRecord.WeeklyOverTime + (double)dailyLaborJobRecord.SeventhDay1);
            while (markTime < endTime)
            {
                if (!dailyLaborJobRecord.HourlyTimeAndPay.ContainsKey(markTime.Hour))
                {
                    dailyLaborJobRecord.HourlyTimeAndPay.Add(markTime.Hour, new TimeAndPay());
                }
                if (markTime.Hour == endTime.Hour)
                {
                    TimeSpan delta = endTime - markTime;
                    // As for regular time, the final piece takes the overtime still left over so
                    // that the pieces add up to the total.
                    decimal deltaDecimal = totalOverTime - computedOverTime;

                    markTime = UpdateOverTimeAndPay(dailyLaborJobRecord, markTime, totalOvertimePay, delta, deltaDecimal, totalOverTime);

                    computedOverTime += deltaDecimal;
                }
                else
                {
                    TimeSpan currentTimeOfDay = markTime.TimeOfDay;
                    TimeSpan nearestHour = TimeSpan.FromHours(Math.Ceiling(currentTimeOfDay.TotalHours));
                    if (nearestHour == currentTimeOfDay)
                    {
                        nearestHour = nearestHour.Add(new TimeSpan(1, 0, 0));
                    }
                    TimeSpan delta = nearestHour - currentTimeOfDay;
                    decimal deltaDecimal = (decimal)Math.Round(delta.TotalHours, decimalPlaces);
                    markTime = UpdateOverTimeAndPay(dailyLaborJobRecord, markTime, totalOvertimePay, delta, deltaDecimal, totalOverTime);
                    computedOverTime += deltaDecimal;
                }
            }

            decimal totalDoubleTimePay = dailyLaborJobRecord.DoubleTimePay;
            // Tier-2 time combines daily OverTime2 and seventh-day tier 2, the same hours that
            // DoubleTimePay is computed from.
            decimal totalDoubleTime = dailyLaborJobRecord.OverTime2 + dailyLaborJobRecord.SeventhDay2;
            decimal computedDoubleTime = 0.0m;            
            // Starts where the overtime segment ended.
            endTime = markTime.AddHours((double)(dailyLaborJobRecord.OverTime2 + dailyLaborJobRecord.SeventhDay2));
            while (markTime < endTime)
            {
                if (!dailyLaborJobRecord.HourlyTimeAndPay.ContainsKey(markTime.Hour))
                {
                    dailyLaborJobRecord.HourlyTimeAndPay.Add(markTime.Hour, new TimeAndPay());
                }
                if (markTime.Hour == endTime.Hour)
                {
                    TimeSpan delta = endTime - markTime;
                    decimal deltaDecimal = totalDoubleTime - computedDoubleTime;

                    markTime = UpdateDoubleTimeAndPay(dailyLaborJobRecord, markTime, totalDoubleTimePay, delta, deltaDecimal, totalDoubleTime,decimalPlaces);

                    computedDoubleTime += deltaDecimal;
                }
                else
                {
                    TimeSpan currentTimeOfDay = markTime.TimeOfDay;
                    TimeSpan nearestHour = TimeSpan.FromHours(Math.Ceiling(currentTimeOfDay.TotalHours));
                    if (nearestHour == currentTimeOfDay)
                    {
                        nearestHour = nearestHour.Add(new TimeSpan(1, 0, 0));
                    }
                    TimeSpan delta = nearestHour - currentTimeOfDay;
                    decimal deltaDecimal = (decimal)Math.Round(delta.TotalHours, decimalPlaces);
                    markTime = UpdateDoubleTimeAndPay(dailyLaborJobRecord, markTime, totalDoubleTimePay, delta, deltaDecimal, totalDoubleTime,decimalPlaces);
                    computedDoubleTime += deltaDecimal;
                }
            }

        }

        /// <summary>
        /// Gives the hour bucket the piece's hours and the matching share of the segment's pay,
        /// computed as piece hours / segment hours; 0.5 of 2 regular hours with a RegularPay of 40
        /// adds 10. When the piece or the total is not positive the share is 0, but the piece's
        /// hours are still added.
        /// </summary>
        static DateTime UpdateRegularTimeAndPay(DailyLaborJobRecord dailyLaborJobRecord, DateTime markTime, decimal regularPay, TimeSpan delta, decimal deltaDecimal, decimal regularTime)
        {
            decimal ratio = 0;
            decimal timeDelta = deltaDecimal > 0 ? deltaDecimal : deltaDecimal;
            decimal dailyOverTime = regularTime > 0 ? regularTime : regularTime;
            if (timeDelta > 0 && dailyOverTime > 0)
            {
                ratio = timeDelta / dailyOverTime;
            }
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].RegularPay += regularPay * ratio;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].TotalPay += regularPay * ratio;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].RegularTime += timeDelta;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].TotalTime += timeDelta;
            // The clock moves by the exact span and not by the rounded hours, so later pieces keep
            // their real clock positions.
            markTime = markTime.AddTicks(delta.Ticks);

            return markTime;
        }

        /// <summary>
        /// Every kind of tier-1 overtime lands in the bucket's OverTime1 and OverTimePay fields,
        /// using the same share rule as regular time.
        /// </summary>
        static DateTime UpdateOverTimeAndPay(DailyLaborJobRecord dailyLaborJobRecord, DateTime markTime, decimal overtimePay, TimeSpan delta, decimal deltaDecimal, decimal overTime)
        {
            decimal ratio = 0;
            decimal timeDelta = deltaDecimal > 0 ? deltaDecimal : deltaDecimal;
            decimal dailyOverTime = overTime > 0 ? overTime : overTime;
            if (timeDelta > 0 && dailyOverTime > 0)
            {
                ratio = timeDelta / dailyOverTime;
            }
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].OverTimePay += overtimePay * ratio;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].TotalPay += overtimePay * ratio;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].OverTime1 += timeDelta;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].TotalTime += timeDelta;
            markTime = markTime.AddTicks(delta.Ticks);

            return markTime;
        }

        /// <summary>
        /// Tier-2 time lands in the bucket's OverTime2 and DoubleTimePay fields, using the same
        /// share rule as regular time.
        /// </summary>
        static DateTime UpdateDoubleTimeAndPay(DailyLaborJobRecord dailyLaborJobRecord, DateTime markTime, decimal doubletimePay, TimeSpan delta, decimal deltaDecimal, decimal doubleTime,int decimalPlaces)
        {
            decimal ratio = 0;
            decimal timeDelta = deltaDecimal > 0 ? deltaDecimal : deltaDecimal;
            decimal doubleTimeRef = doubleTime > 0 ? doubleTime : doubleTime;
            if (timeDelta > 0 && doubleTimeRef > 0)
            {
                ratio = timeDelta / doubleTimeRef;
            }
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].DoubleTimePay += doubletimePay * ratio;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].TotalPay += doubletimePay * ratio;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].OverTime2 += timeDelta;
            dailyLaborJobRecord.HourlyTimeAndPay[markTime.Hour].TotalTime += timeDelta;
            markTime = markTime.AddTicks(delta.Ticks);

            return markTime;
        }

        #endregion

        #region Utils/Helper Methods

        /// <summary>
        /// Orders the punches by time and puts ClockIn punches in clockIns and every other punch
        /// type in clockOuts. The out parameters are declared with clockOuts first, so a caller
        /// passing by position gets the lists in that order.
        /// </summary>
        public void GetClockIns(IEnumerable<Punch> activePunches, out List<Punch> clockOuts, out List<Punch> clockIns)
        {
            clockIns = new List<Punch>();
            clockOuts = new List<Punch>();

            var groomedPunches = activePunches.OrderBy(o => o.PunchDateTime);
            foreach (var punch in groomedPunches)
            {
                if (punch.PunchType == PunchType.ClockIn)
                {
                    clockIns.Add(punch);
                }
                else
                {
                    clockOuts.Add(punch);
                }
            }
        }
        /// <summary>
        /// the total time off on unpaid breaks
        /// </summary>
        /// <param name="unpaidBreakClockIns"></param>
        /// <param name="unpaidBreakClockOuts"></param>
        /// <returns></returns>
        public TimeSpan GetUnpaidBreakTimespan(List<Punch> unpaidBreakClockIns, List<Punch> unpaidBreakClockOuts)
        {
            // Pairs the i-th break clock-out, where a break starts, with the i-th break clock-in,
            // where it ends, and sums the gaps. Out 12:00 with in 12:30, plus out 15:00 with in
            // 15:10, gives 40 minutes. Clock-ins beyond the number of clock-outs are ignored.
            TimeSpan unpaidBreakTime = TimeSpan.Zero;
            TimeSpan timeDifference = TimeSpan.Zero;
            bool stillOnBreak = false;
            if (unpaidBreakClockOuts.Count > unpaidBreakClockIns.Count)
            {
                stillOnBreak = true;
            }

            for (int i = 0; i < unpaidBreakClockOuts.Count; i++)
            {
                // A break start with no matching end is still running and is measured to the
                // current local time.
                if (i >= unpaidBreakClockIns.Count && stillOnBreak)
                {
                    timeDifference = (new DateTimeOffset(DateTime.Now).Subtract(unpaidBreakClockOuts[i].PunchDateTime));
                }
                else
                    timeDifference = unpaidBreakClockIns[i].PunchDateTime.Subtract(unpaidBreakClockOuts[i].PunchDateTime);

                unpaidBreakTime = unpaidBreakTime.Add(timeDifference);
            }

            return unpaidBreakTime;
        }
        /// <summary>
        /// Main processing thats takes clocked in punches and create the timespan in which each employee is paid between.
        /// If an employee forgets to clock in or clockout there are various algos that split punches over day/week/pay period ends.
        /// </summary>
        /// <param name="periodStartDate"></param>
        /// <param name="periodEndDate"></param>
        /// <param name="activePunches"></param>
        /// <returns></returns>
        public IEnumerable<Punch> GroomPunches(DateTime periodStartDate, DateTime periodEndDate, IEnumerable<Punch> activePunches)
        {
            var groomedPunches = new List<Punch>();

            if (activePunches != null)
            {
                // Punches are handled in time order. Whether a punch is kept depends on its own
                // time and, for early clock-ins, on the time of the next punch.
                var orderedPunches = activePunches.OrderBy(o => o.PunchDateTime.DateTime).ToList();
                var count = orderedPunches.Count();

                // there are four general cases:

                // 1.  punched in this pay period
                // 2.  punched out this pay period
                // 3.  No punches this pay period
                // 4.  Punches for this period
                for (int i = 0; i < count; i++)
                {
                    switch (orderedPunches[i].PunchType)
                    {
                        case PunchType.ClockIn:
                            // A clock-in before the period start is dropped when it is the last
                            // punch or when the next punch is also at or before the period start.
                            // Otherwise it is kept and moved to the period start, so a shift
                            // running across the start counts only its part inside the period.
                            if (orderedPunches[i].PunchDateTime.DateTime < periodStartDate)
                            {
                                if ((i + 1) == count)
                                {
                                    // this is the case where they are still on the clock
                                    continue;
                                }
                                else if (orderedPunches[i + 1].PunchDateTime.DateTime > periodStartDate)
                                {
                                    // punched in during the last pay period, the next punch is in this pay period
                                    groomedPunches.Add(orderedPunches[i]);
                                    // The punch object is changed in place, so the caller's
                                    // instance carries the moved time too. Assigning the DateTime
                                    // goes through DateTimeOffset's implicit conversion, which
                                    // gives a non-UTC value the machine's local offset.
                                    groomedPunches[groomedPunches.Count - 1].PunchDateTime = periodStartDate;
                                }
                            }
                            else if (orderedPunches[i].PunchDateTime.DateTime <= periodEndDate)
                            {
                                // A break-type clock-in as the very first punch means the break
                                // started before the period. A regular clock-in at the period
                                // start and a break clock-out one tick later are inserted, so the
                                // break is measured from the period start.
                                if (orderedPunches[i].BreakType != BreakType.None && i == 0)
                                {
                                    //User has taken unpaid break after his clockin punch for the day. So add a clock-in at for payperiod start and unpaid break punch in to calculate the break time
                                    var newPunch = new Punch()
                                    {
                                        PunchType = PunchType.ClockIn,
                                        PunchByUserId = orderedPunches[i].PunchByUserId,
                                        PunchDateTime = periodStartDate,
                                        BreakType = BreakType.None,
                                        JobId = orderedPunches[i].JobId,
                                    };
                                    groomedPunches.Add(newPunch);
                                    var breakPunch = new Punch()
                                    {
                                        PunchType = PunchType.ClockOut,
                                        PunchByUserId = orderedPunches[i].PunchByUserId,
                                        PunchDateTime = periodStartDate.AddTicks(1),
                                        BreakType = orderedPunches[i].BreakType,
                                        JobId = orderedPunches[i].JobId,
                                    };
                                    groomedPunches.Add(breakPunch);
                                }
                                // Clock-ins after the period end never reach this line and are
                                // dropped.
                                groomedPunches.Add(orderedPunches[i]);

                            }
                            break;
                        case PunchType.ClockOut:
                            
                                // Clock-outs in (start, end] are kept unchanged; a clock-out
                                // exactly at the period start falls to the branch below.
                                if (orderedPunches[i].PunchDateTime.DateTime > periodStartDate && orderedPunches[i].PunchDateTime.DateTime <= periodEndDate)
                                {
                                    groomedPunches.Add(orderedPunches[i]);

                                }
                                else if (groomedPunches.Count >= 1)
                                {
                                    // clocked out outside this pay period, so the open clock in is closed at the period end

                                    if (groomedPunches[groomedPunches.Count - 1].PunchDateTime.DateTime < periodEndDate && groomedPunches[groomedPunches.Count - 1].PunchType == PunchType.ClockIn)
                                    {
                                        // A clock-out outside the period is kept only to close a
                                        // clock-in that was kept earlier and is still open, and it
                                        // is moved to the period end. Otherwise it is dropped.
                                        groomedPunches.Add(orderedPunches[i]);
                                        groomedPunches[groomedPunches.Count - 1].PunchDateTime = periodEndDate;
                                    }
                                }
                            
                            break;
                        default:
                            break;
                    }
                }
            }

            return groomedPunches;
        }

        /// <summary>
        /// Builds job records for one clock-in/clock-out pair, splitting the span at business-day
        /// boundaries counted from the period start. Example: the period starts at 04:00 on day 0,
        /// the clock-in is on day 1 at 22:00, and the clock-out is on day 2 at 06:00. If their
        /// business dates come out as day 1 and day 2, this gives a day-1 record from 22:00 to
        /// 04:00 on day 2 and a day-2 record from 04:00 to 06:00.
        /// </summary>
        public List<DailyLaborJobRecord> GenerateDailyLaborJobRecords(Punch clockIn, Punch clockOut, Dictionary<Guid, List<PayRate>> payRateByJobId, DateTime periodStartDate, bool stillOnClock = false, TimeSpan? unpaidBreaksTimeSpan = null, int unpaidBreakCount = 0, bool isForTimeKeeping = false)
        {
            // Each check throws; the list-based callers catch the exception, log it and skip the
            // pair.
            if (clockIn.PunchType != PunchType.ClockIn)
            {
                throw new Exception("A ClockOut punch was sent in the clockIn paramater. The method will not compute.");
            }

            if (clockOut.PunchType != PunchType.ClockOut)
            {
                throw new Exception("A ClockIn punch was sent in the clockOut paramater. The method will not compute");
            }

            if (clockIn.PunchDateTime.DateTime >= clockOut.PunchDateTime.DateTime)
            {
                throw new Exception(String.Format("The clockIn paramater is greater than or equal to the clockOut paramater, the method expects a clockin prior to a clockout or it will not computer. Time sent: clockin={0} clockout={1} clockin.punchid={2} clockout.punchid={3}", clockIn.PunchDateTime, clockOut.PunchDateTime, clockIn.PunchId, clockOut.PunchId));
            }

            LocalDateTime start = LocalDateTime.FromDateTime(periodStartDate);
            Instant clockInInstant = Instant.FromDateTimeOffset(clockIn.PunchDateTime);
            Instant clockOutInstant = Instant.FromDateTimeOffset(clockOut.PunchDateTime);
            // Each punch keeps its own fixed UTC offset when its business date is found, so
            // punches recorded with different offsets are each dated in their own offset.
            DateTimeZone clockInTimeZone = DateTimeZone.ForOffset(Offset.FromTicks(clockIn.PunchDateTime.Offset.Ticks));
            DateTimeZone clockOutTimeZone = DateTimeZone.ForOffset(Offset.FromTicks(clockOut.PunchDateTime.Offset.Ticks));
            LocalDate clockInBusinessDate = lib.PayPeriodArithmetic.GetPayrollBusinessDate(clockInTimeZone, start.TimeOfDay, clockInInstant);
            LocalDate clockOutBusinessDate = lib.PayPeriodArithmetic.GetPayrollBusinessDate(clockOutTimeZone, start.TimeOfDay, clockOutInstant);
            // Day numbers count whole days between the period start date and each business date. A
            // clock-in on the period's first business date is day 0, and earlier dates give
            // negative numbers.
            NodaTime.Period inPeriod = NodaTime.Period.Between(start.Date, clockInBusinessDate, PeriodUnits.Days);
            NodaTime.Period outPeriod = NodaTime.Period.Between(start.Date, clockOutBusinessDate, PeriodUnits.Days);

            int i = inPeriod.Days;
            int outDayNumber = outPeriod.Days;

            var result = new List<DailyLaborJobRecord>();

            // The clock-in's business date, at midnight, is used as the first record's date and
            // for every record's rate lookup.
            DateTime clockInJobDate = new DateTime(clockInBusinessDate.Year, clockInBusinessDate.Month, clockInBusinessDate.Day);
            // Only the first record gets the tip, the break logs, the unpaid-break data and the
            // time-keeping flag.
            var totalDayRecord = new DailyLaborJobRecord()
            {
                StillOnClock = stillOnClock,
                DeclaredTip = clockOut.DeclaredTip?.TipAmount ?? 0m,
                DayNumber = i,
                InTime = clockIn.PunchDateTime.DateTime,
                JobId = clockIn.JobId,
                BusinessDate = clockInJobDate,
                Rate = GetRate(payRateByJobId, clockIn.JobId, clockInJobDate),
                ClockInId = clockIn.PunchId,
                ClockOutId = clockOut.PunchId,
                IsForTimeKeeping = isForTimeKeeping
            };
            totalDayRecord.BreakLogs.AddRange(clockIn.BreakNotifications.ToList());
            totalDayRecord.UnpaidBreaks = unpaidBreakCount;
            totalDayRecord.UnpaidBreakTimespan = unpaidBreaksTimeSpan ?? TimeSpan.Zero;
            // iterate for each day if needed

            if (i == outDayNumber)
            {
                // Same business day: a single record covers the whole span.
                totalDayRecord.OutTime = clockOut.PunchDateTime.DateTime;
                result.Add(totalDayRecord);
            }
            else
            {
                // A span that reaches a later business day is cut at the period start's time of
                // day on the following day, and each later day gets its own record.
                totalDayRecord.OutTime = start.PlusDays(i + 1).ToDateTimeUnspecified();
                result.Add(totalDayRecord);

                int currentPeriodDayNumber = 1;
                do
                {
                    // Follow-on records use the clock-in's date for their rate, so a rate change
                    // on a later day of the same span does not apply to them.
                    var dayRecord = new DailyLaborJobRecord()
                    {
                        StillOnClock = stillOnClock,
                        DayNumber = i + 1,
                        InTime = start.PlusDays(i + 1).ToDateTimeUnspecified(),
                        JobId = clockIn.JobId,
                        Rate = GetRate(payRateByJobId, clockIn.JobId, clockInJobDate),
                        ClockInId = clockIn.PunchId,
                        ClockOutId = clockOut.PunchId,
                    };
                    // The last day ends at the real clock-out and takes the clock-out's business
                    // date. Middle days end at the next boundary, and their business dates count
                    // up from the clock-in's.
                    if (i + 1 == outDayNumber)
                    {
                        dayRecord.OutTime = clockOut.PunchDateTime.DateTime;
                        dayRecord.BusinessDate = new DateTime(clockOutBusinessDate.Year, clockOutBusinessDate.Month, clockOutBusinessDate.Day);
                    }
                    else
                    {
                        dayRecord.OutTime = start.PlusDays(i + 2).ToDateTimeUnspecified();
                        var businessDate = clockInBusinessDate.PlusDays(currentPeriodDayNumber);
                        dayRecord.BusinessDate = new DateTime(businessDate.Year, businessDate.Month, businessDate.Day);
                    }
                    result.Add(dayRecord);
                    i++;
                    currentPeriodDayNumber++;
                }
                while (i < outDayNumber);

            }
            return result;
        }

        /// <summary>
        /// Picks the newest rate whose activation date, date part only, is on or before the
        /// business date. A missing dictionary, a missing job or no qualifying rate gives 0.
        /// Example: rates of 10 and 12, activated before and after the business date, give 10.
        /// </summary>
        decimal GetRate(Dictionary<Guid, List<PayRate>> payRatesByJobId, Guid jobId, DateTime payrollBusinessDate)
        {
            if (payRatesByJobId == null)
            {
                return 0;
            }

            if (payRatesByJobId.ContainsKey(jobId))
            {
                var rates = payRatesByJobId[jobId].OrderByDescending(r => r.ActivationDate);
                var rate = rates.FirstOrDefault(r => r.ActivationDate.Date <= payrollBusinessDate);
                return rate == null ? 0 : rate.Rate;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns null for an empty list, which GenerateDailyLaborRecords skips. Every job record
        /// must share the first record's DayNumber and BusinessDate, or the method throws. Their
        /// EarnedTime is summed as regular time and then split at the daily thresholds.
        /// </summary>
        public DailyLaborRecord GenerateDailyLaborRecord(List<DailyLaborJobRecord> jobRecords,int decimalPlaces)
        {
            if (jobRecords.Count == 0)
            {
                return null;
            }

            DailyLaborRecord dailyLaborRecord = new DailyLaborRecord() { BusinessDate = jobRecords[0].BusinessDate, DayNumber = jobRecords[0].DayNumber };
            // total time for all job records
            foreach (var jobRecord in jobRecords)
            {
                if (dailyLaborRecord.DayNumber != jobRecord.DayNumber)
                {
                    throw new Exception("jobRecords cannot contain objects for different DayNumbers");
                }

                if (dailyLaborRecord.BusinessDate != jobRecord.BusinessDate)
                {
                    throw new Exception();
                }

                dailyLaborRecord.RegularTime += jobRecord.EarnedTime;
            }

            // handle daily overtime
            foreach (var jobRecord in jobRecords)
            {
                // The threshold split changes the totals only on the first pass; later passes find
                // them already split. Example with tier 1 at 8 and a band of 4: 14 hours become 8
                // regular and 6 OverTime1, then 4 OverTime1 and 2 OverTime2.
                if (dailyLaborRecord.RegularTime > _dailyOvertime1Threshold)
                {
                    dailyLaborRecord.OverTime1 += dailyLaborRecord.RegularTime - _dailyOvertime1Threshold;
                    dailyLaborRecord.RegularTime = _dailyOvertime1Threshold;
                }

                if (dailyLaborRecord.OverTime1 > _dailyOvertime2Threshold)
                {
                    dailyLaborRecord.OverTime2 += dailyLaborRecord.OverTime1 - _dailyOvertime2Threshold;
                    dailyLaborRecord.OverTime1 = _dailyOvertime2Threshold;
                }
                // Tips are added once per job record.
                dailyLaborRecord.DeclaredTip += jobRecord.DeclaredTip;
            }
            // The job records are attached without a split; their categories are filled later by
            // ApplyDailyLaborToDailyJobLaborRecords.
            dailyLaborRecord.DailyLaborJobRecords.AddRange(jobRecords);
            return dailyLaborRecord;
        }

        /// <summary>
        /// Walks a week's daily records in order. It counts worked days, moves hours into
        /// seventh-day or weekly overtime on the daily records in place, and then hands each day's
        /// categories down to its job records.
        /// </summary>
        public WeeklyLaborRecord GenerateWeeklyLaborRecord(List<DailyLaborRecord> dailyRecords, DateTime periodStartDateTime, int decimalPlaces)
        {
            WeeklyLaborRecord weeklyLaborRecord;

            // A chunk with no days gives a record with default values, and the caller still adds
            // it to the weekly list.
            if (dailyRecords.Count == 0)
            {
                // nothing to do here but return a blank record and let the caller ignore
                return new WeeklyLaborRecord();
            }

            // The week number comes from the first record; a record from any other week throws.
            var weekNumber = WeekNumber(dailyRecords[0].DayNumber);
            weeklyLaborRecord = new WeeklyLaborRecord() { WeekNumber = weekNumber, WeekStartDate = WeekStartDate(periodStartDateTime, weekNumber) };

            foreach (var dayRecord in dailyRecords)
            {
                if (dayRecord != null)
                {
                    if (WeekNumber(dayRecord.DayNumber) != weeklyLaborRecord.WeekNumber)
                    {
                        throw new Exception("dailyRecords cannot contain objects from two different weeks");
                    }

                    // don't count nondays
                    if (dayRecord.EarnedHours > 0)
                    {
                        // Only days with positive EarnedHours count toward DaysWorked, so within a
                        // seven-day chunk the seventh-day rule applies only when every day was
                        // worked.
                        weeklyLaborRecord.EarnedTime += dayRecord.EarnedHours;
                        weeklyLaborRecord.DaysWorked++;
                    }

                    // Tips are added for every day record, whether or not it counts as a worked
                    // day.
                    weeklyLaborRecord.DeclaredTip += dayRecord.DeclaredTip;


                    if (weeklyLaborRecord.DaysWorked == 7 && (_7ThDay || _7ThDay2))
                    {

                        if (!_7ThDay)
                        {
                            // Reaching a seventh worked day with tier 2 on and tier 1 off throws,
                            // and nothing in this class catches it, so construction fails.
                            throw new Exception("Configuration Error: You cannot enabled 7thDay2 without first enabling 7thDay. Fix the configuration in MELVAVEL and try again.");
                        }

                        if (_7ThDay)
                        {
                            // All of the seventh day's regular, OverTime1 and OverTime2 hours are
                            // pooled and paid as seventh-day time instead. With tier 2 at 8 hours,
                            // a 10-hour seventh day becomes 8 SeventhDay1 and 2 SeventhDay2. The
                            // week's regular total is not increased by this day.
                            decimal totalHoursForDay = 0.0m;
                            totalHoursForDay += dayRecord.RegularTime;
                            dayRecord.RegularTime -= dayRecord.RegularTime;

                            totalHoursForDay += dayRecord.OverTime1;
                            dayRecord.OverTime1 -= dayRecord.OverTime1;

                            totalHoursForDay += dayRecord.OverTime2;
                            dayRecord.OverTime2 -= dayRecord.OverTime2;

                            if (_7ThDay2 && _7ThDay2Threshold > 0.0m && totalHoursForDay > _7ThDay2Threshold)
                            {
                                dayRecord.SeventhDay2 += totalHoursForDay - _7ThDay2Threshold;
                                totalHoursForDay = _7ThDay2Threshold;
                            }

                            dayRecord.SeventhDay1 = totalHoursForDay;
                        }

                        // The weekly seventh-day sums are kept on the week only; MainProc's totals
                        // read them from the daily records.
                        weeklyLaborRecord.SeventhDay1 += dayRecord.SeventhDay1;
                        weeklyLaborRecord.SeventhDay2 += dayRecord.SeventhDay2;
                    }
                    else if (weeklyLaborRecord.RegularTime > _weeklyOvertimeThreshold)
                    {
                        // Once the week's regular total is already past the threshold, all of the
                        // day's regular time becomes weekly overtime.
                        weeklyLaborRecord.OverTime1 += dayRecord.RegularTime;
                        dayRecord.WeeklyOverTime += dayRecord.RegularTime;
                        dayRecord.RegularTime -= dayRecord.RegularTime;
                    }
                    else if ((weeklyLaborRecord.RegularTime + dayRecord.RegularTime) > _weeklyOvertimeThreshold)
                    {
                        // Only the part that crosses the threshold becomes weekly overtime. With a
                        // 40-hour threshold, 36 weekly regular hours and an 8-hour day give 4
                        // weekly overtime hours; the day keeps 4 regular hours and the week's
                        // regular total becomes 40.
                        weeklyLaborRecord.OverTime1 += weeklyLaborRecord.RegularTime + dayRecord.RegularTime - _weeklyOvertimeThreshold;
                        dayRecord.WeeklyOverTime += weeklyLaborRecord.RegularTime + dayRecord.RegularTime - _weeklyOvertimeThreshold;
                        dayRecord.RegularTime -= weeklyLaborRecord.RegularTime + dayRecord.RegularTime - _weeklyOvertimeThreshold;
                        weeklyLaborRecord.RegularTime = _weeklyOvertimeThreshold;
                    }
                    else
                    {
                        // Below the threshold, the day's regular time simply adds to the week.
                        weeklyLaborRecord.RegularTime += dayRecord.RegularTime;
                    }


                    // Once the week's regular total has reached the threshold, the day's daily
                    // OverTime1 is reclassified as weekly overtime. Those hours then appear once,
                    // in the weekly category, priced with the weekly multiplier.
                    if (weeklyLaborRecord.RegularTime >= _weeklyOvertimeThreshold)
                    {
                        decimal overtime = dayRecord.OverTime1;
                        weeklyLaborRecord.OverTime1 += overtime;
                        dayRecord.WeeklyOverTime += overtime;
                        dayRecord.OverTime1 -= dayRecord.OverTime1;
                    }

                    // now propegate the divivded week labor records to the individual job records

                    ApplyDailyLaborToDailyJobLaborRecords(dayRecord);

                    // The daily record object itself is added, so the week and the daily list
                    // share the same instances.
                    weeklyLaborRecord.DailyLaborRecords.Add(dayRecord);
                }
            }

            return weeklyLaborRecord;
        }

        /// <summary>
        /// Walks each week's job records again in day and job order, keeping a running total of
        /// regular hours. When the total passes the weekly threshold, the excess is moved from the
        /// job's regular time to weekly overtime. At 40, a running total of 38 and a 4-hour job
        /// give a delta of -2: the job keeps 2 regular hours, gets 2 more weekly overtime hours,
        /// and the total comes back to 40.
        /// </summary>
        public void PostProcessing(List<WeeklyLaborRecord> weeklyRecords)
        {
            foreach (var weekRecord in weeklyRecords)
            {
                decimal runningTotal = 0.0m;

                foreach (var dayRecord in weekRecord.DailyLaborRecords)
                {
                    foreach (var jobRecord in dayRecord.DailyLaborJobRecords)
                    {
                        runningTotal += jobRecord.RegularTime;
                        if (runningTotal > _weeklyOvertimeThreshold)
                        {
                            decimal delta = (runningTotal - _weeklyOvertimeThreshold) * -1;
                            ApplyDeltaWeeklyOT(weekRecord, jobRecord, delta, dayRecord);
                            runningTotal += delta;
                        }
                        // A job that holds weekly overtime while the running total is under the
                        // threshold gets threshold - total hours moved back from weekly overtime
                        // to regular time.
                        if (jobRecord.WeeklyOverTime > 0 && runningTotal < _weeklyOvertimeThreshold)
                        {
                            decimal delta = _weeklyOvertimeThreshold - runningTotal;
                            ApplyDeltaWeeklyOT(weekRecord, jobRecord, delta, dayRecord);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// A positive delta moves hours from weekly overtime to regular time, and a negative delta
        /// moves them the other way. The job and daily records change together, and the week's
        /// OverTime1 changes by the same amount.
        /// </summary>
        static void ApplyDeltaWeeklyOT(WeeklyLaborRecord weeklyRecord, DailyLaborJobRecord dailyLaborJobRecord, decimal delta, DailyLaborRecord dailyLaborRecord)
        {
            dailyLaborJobRecord.RegularTime += delta;
            dailyLaborJobRecord.WeeklyOverTime -= delta;

            dailyLaborRecord.RegularTime += delta;
            dailyLaborRecord.WeeklyOverTime -= delta;

            weeklyRecord.OverTime1 -= delta;
        }


        /// <summary>
        /// Distributes the time categories of a daily record over its job records.
        /// </summary>
        /// <param name="dailyRecord">
        /// A daily summary of RegularTime, Overtime1, Overtime2, WeeklyOvertime, DoubleTime computations.
        /// As we iterate over the JobRecords associated with this daily record the remaining daily values are used up.
        /// </param>
        public DailyLaborRecord ApplyDailyLaborToDailyJobLaborRecords(DailyLaborRecord dailyRecord)
        {
            // Each job's EarnedTime is filled from the day's pools in a fixed order: regular,
            // OverTime1, OverTime2, weekly overtime, seventh day 1, seventh day 2. Earlier jobs
            // therefore take the regular hours first. Example: a day with 8 regular and 2
            // OverTime1 hours and jobs of 6 and 4 hours gives the first job 6 regular hours and
            // the second 2 regular and 2 OverTime1. The pools are local copies, so the daily
            // record's totals are left unchanged.
            decimal dayRecordRegularTime = dailyRecord.RegularTime;
            decimal dayRecordOvertime1 = dailyRecord.OverTime1;
            decimal dayRecordOvertime2 = dailyRecord.OverTime2;
            decimal dayRecordWeeklyOvertime = dailyRecord.WeeklyOverTime;
            decimal dayRecordSeventhDay = dailyRecord.SeventhDay1;
            decimal dayRecord2ndSeventhDay = dailyRecord.SeventhDay2;
            foreach (var jobRecord in dailyRecord.DailyLaborJobRecords)
            {
                decimal jobTotalTime = jobRecord.EarnedTime;
                // The amounts are added to what the job record already holds, so this has to run
                // only once for each day record.
                ApplyDayTimeToJobTime(ref dayRecordRegularTime, ref jobTotalTime, ref jobRecord.RegularTime);
                ApplyDayTimeToJobTime(ref dayRecordOvertime1, ref jobTotalTime, ref jobRecord.OverTime1);
                ApplyDayTimeToJobTime(ref dayRecordOvertime2, ref jobTotalTime, ref jobRecord.OverTime2);
                ApplyDayTimeToJobTime(ref dayRecordWeeklyOvertime, ref jobTotalTime, ref jobRecord.WeeklyOverTime);
                ApplyDayTimeToJobTime(ref dayRecordSeventhDay, ref jobTotalTime, ref jobRecord.SeventhDay1);
                ApplyDayTimeToJobTime(ref dayRecord2ndSeventhDay, ref jobTotalTime, ref jobRecord.SeventhDay2);
            }

            return dailyRecord;
        }

        /// <summary>
        /// Same fill rule as the decimal overload below, applied to TimeSpan values.
        /// </summary>
        void ApplyDayTimeToJobTime(ref TimeSpan dayrecordtime, ref TimeSpan jobtimeonclock, ref TimeSpan jobrecordtime)
        {
            if (dayrecordtime.TotalSeconds > 0.0)
            {
                if (dayrecordtime >= jobtimeonclock)
                {
                    jobrecordtime = jobrecordtime + jobtimeonclock;
                    dayrecordtime = dayrecordtime - jobtimeonclock;
                    jobtimeonclock = jobtimeonclock - jobtimeonclock;
                }
                else
                {
                    jobrecordtime = jobrecordtime + dayrecordtime;
                    jobtimeonclock = jobtimeonclock - dayrecordtime;
                    dayrecordtime = dayrecordtime - dayrecordtime;
                }
            }
        }

        /// <summary>
        /// Moves min(pool, job remaining) from the day pool into the job's category and out of the
        /// job's remaining time; a pool of zero or less leaves all three values unchanged. Example:
        /// pool 2 and job remaining 4 give the category +2, job remaining 2 and pool 0.
        /// </summary>
        void ApplyDayTimeToJobTime(ref decimal dayrecordtime, ref decimal jobtimeonclock, ref decimal jobrecordtime)
        {
            if (dayrecordtime > 0.0m)
            {
                if (dayrecordtime >= jobtimeonclock)
                {
                    jobrecordtime = jobrecordtime + jobtimeonclock;
                    dayrecordtime = dayrecordtime - jobtimeonclock;
                    jobtimeonclock = jobtimeonclock - jobtimeonclock;
                }
                else
                {
                    jobrecordtime = jobrecordtime + dayrecordtime;
                    jobtimeonclock = jobtimeonclock - dayrecordtime;
                    dayrecordtime = dayrecordtime - dayrecordtime;
                }
            }
        }

        #endregion

        #region Data Output/Informational

        /// <summary>
        /// Period totals set once by MainProc from the rounded daily and weekly records.
        /// </summary>
        public decimal RegularHours { get { return _regularTime; } }
        public decimal OvertimeHours { get { return _overTime; } }
        public decimal DoubletimeHours { get { return _doubleTime; } }
        /// <summary>
        /// These return the lists built by MainProc. Weekly records hold the same daily record
        /// objects, and daily records hold the same job record objects, so a change made through
        /// one list is seen through the others.
        /// </summary>
        public List<WeeklyLaborRecord> WeeklyLaborRecords { get { return _weeklyLaborRecords; } }
        public List<DailyLaborRecord> DailyLaborRecords { get { return _dailyLaborRecords; } }
        public List<DailyLaborJobRecord> DailyLaborJobRecords { get { return _dailyLaborJobRecords; } }

        #endregion

        #region Misc Private Utils

        /// <summary>
        /// Week n starts n × 7 days after the period start date, at midnight; the explicit cases
        /// give the same dates as the default.
        /// </summary>
        DateTime WeekStartDate(DateTime periodStartDateTime, int weekNumber)
        {
            switch (weekNumber)
            {
                case 0:
                    return periodStartDateTime.Date;
                case 1:
                    return periodStartDateTime.Date.AddDays(7);
                case 2:
                    return periodStartDateTime.Date.AddDays(14);
                case 3:
                    return periodStartDateTime.Date.AddDays(21);
                default:
                    return periodStartDateTime.Date.AddDays(weekNumber * 7);
            }
        }

        /// <summary>
        /// Days 0–6 are week 0, days 7–13 week 1, days 14–20 week 2, and every day from 21 on is
        /// week 3.
        /// </summary>
        int WeekNumber(int dayNumber)
        {
            if (dayNumber <= 6)
            {
                return 0;
            }
            if (dayNumber <= 13)
            {
                return 1;
            }
            if (dayNumber <= 20)
            {
                return 2;
            }
            return 3;
        }

        #endregion
    }
}
