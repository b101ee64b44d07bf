using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.BI.DTO.Labor;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using CyvoFen.Reporting.BI.Interfaces;

namespace CyvoFen.Reporting.BI
{
    public class LaborProcessor : ILaborProcessor
    {
        #region Fields
        private Dictionary<Guid, PunchProcessorForPayPeriod> _punchprocessors;
        private Dictionary<Guid, List<PayRate>> _jobRates;
        private OvertimeRules _overtimeRulesConfiguration;

        #endregion

        #region Constructors
        public LaborProcessor()
        {
            Initiliaze();
        }

        
        public LaborProcessor(Dictionary<Guid, List<PayRate>> jobRates, OvertimeRulesType overtimeRulesType)
        {
            OvertimeRules overtimeRulesConfiguration = new OvertimeRules();

            // Only California selects its own rules; FLSA and every other value get the FLSA
            // rules.
            if (overtimeRulesType == OvertimeRulesType.California)
            {
                overtimeRulesConfiguration = LaborRulesLegacy.GetCaliforniaOvertimeRules();
            }
            else if (overtimeRulesType == OvertimeRulesType.FLSA)
            {
                overtimeRulesConfiguration = LaborRulesLegacy.GetFLSAOvertimeRules();
            }
            else
            {
                overtimeRulesConfiguration = LaborRulesLegacy.GetFLSAOvertimeRules();
            }

            _jobRates = jobRates;
            _overtimeRulesConfiguration = overtimeRulesConfiguration;
            Initiliaze();
        }

        public LaborProcessor(Dictionary<Guid, List<PayRate>> jobRates, OvertimeRules overtimeRulesConfiguration)
        {
            _jobRates = jobRates;
            _overtimeRulesConfiguration = overtimeRulesConfiguration;
            Initiliaze();
        }
        #endregion

        #region Properties
        #endregion

        #region Methods

        private void Initiliaze()
        {
            _punchprocessors = new Dictionary<Guid, PunchProcessorForPayPeriod>();
            // The parameterless constructor and a null rules argument both end up with default
            // OvertimeRules, so later calls never see a null configuration.
            if (_overtimeRulesConfiguration == null)
            {
                _overtimeRulesConfiguration = new OvertimeRules();
            }
        }

        /// <summary>
        /// Method Process timeCard.
        /// </summary>
        public void Process(object obj, int decimalPlaces)
        {
            // Only an exact TimeCard is accepted; a subclass of TimeCard is rejected too, and a
            // null obj throws a NullReferenceException here.
            if (obj.GetType() != typeof(TimeCard))
            {
                throw new NotSupportedException("Object type is not supported by this LaborProcessor.");
            }

            var tc = (TimeCard)obj;
            // Uses the rates and rules given to the constructor and always generates punch-outs
            // for users still on the clock.
            ProcessTimeCard(tc, _jobRates, _overtimeRulesConfiguration, decimalPlaces, true);
        }

        /// <summary>
        /// Process a TimeCard.
        /// </summary>
        /// <param name="tc"> reference TimeCard.</param>
        /// <param name="jobRates">reference jobRates.</param>
        /// <param name="overtimeRules">reference overtimeRules.</param>
        public void ProcessTimeCard(TimeCard tc, Dictionary<Guid, List<PayRate>> jobRates, OvertimeRules overtimeRules, int decimalPlaces, bool generatePunchOutForUsersStillOnClock)
        {
            ProcessPunches(tc.UserId, tc.ActivePunches, tc.PeriodStartDateTime.DateTime, tc.PeriodEndDateTime.DateTime, jobRates, overtimeRules, decimalPlaces, generatePunchOutForUsersStillOnClock);
        }

        /// <summary>
        /// Method Process all punches
        /// </summary>
        /// <param name="employeeId">reference one Employee Id.</param>
        /// <param name="punches">reference list Punches.</param>
        /// <param name="periodStartDateTime">reference PeriodStartDateTime</param>
        /// <param name="periodEndDateTime">reference PeriodEndDateTime</param>
        /// <param name="jobRates">reference jobRates.</param>
        /// <param name="overtimeRules">reference overtimeRules.</param>
        /// <param name="generatePunchOutForUsersStillOnClock">generatePunchOutForUsersStillOnClock.</param>
        /// <param name="isFromGetTimeKeeping">isFromGetTimeKeeping.</param>
        public void ProcessPunches(Guid employeeId, List<Punch> punches, DateTime periodStartDateTime, DateTime periodEndDateTime, Dictionary<Guid, List<PayRate>> jobRates, OvertimeRules overtimeRules, int decimalPlaces, bool generatePunchOutForUsersStillOnClock = true, bool isFromGetTimeKeeping = false)
        {
            // Processing an employee again replaces the earlier result instead of merging punches,
            // so the last call for an employee wins.
            if (_punchprocessors.ContainsKey(employeeId))
            {
                _punchprocessors.Remove(employeeId);
            }

          
            // The per-period processor is built from the period bounds, rates, punches and rules
            // passed in, not from the instance's own rates and rules.
            _punchprocessors.Add(employeeId, new PunchProcessorForPayPeriod(periodStartDateTime, periodEndDateTime, jobRates, punches, overtimeRules, decimalPlaces, generatePunchOutForUsersStillOnClock, isFromGetTimeKeeping));
        }

        /// <summary>
        /// Method to get Daily Labor Job record by employee.
        /// </summary>
        public List<DailyLaborJobRecord> GetDailyLaborJobRecordByEmployeeId(Guid employeeId, int decimalPlaces)
        {
            return PunchProcessorForPayPeriodByEmployeeId(employeeId, decimalPlaces).DailyLaborJobRecords;
        }

        /// <summary>
        /// Method to get Weekly Labor Records by employee.
        /// </summary>
        public List<WeeklyLaborRecord> GetWeeklyLaborRecordsByEmployee(Guid employeeId, int decimalPlaces)
        {
            return PunchProcessorForPayPeriodByEmployeeId(employeeId, decimalPlaces).WeeklyLaborRecords;
        }

        /// <summary>
        /// This Method wrap a single list for PayPeriod Daily Labor Records.
        /// </summary>
        public List<DailyLaborJobRecord> DailyLaborJobRecords
        {
            get
            {
                List<DailyLaborJobRecord> dailyLaborJobRecords = new List<DailyLaborJobRecord>();
                foreach (KeyValuePair<Guid, PunchProcessorForPayPeriod> employeeProcessor in _punchprocessors)
                {
                    dailyLaborJobRecords.AddRange(employeeProcessor.Value.DailyLaborJobRecords);
                }

                return dailyLaborJobRecords;
            }
        }

       
        /// <summary>
        /// Gets the <see cref="PunchProcessorForPayPeriod"/> using the specified <see cref="Guid"/> value.
        /// </summary>
        /// <param name="employeeId">The employee ID.</param>
        /// <param name="decimalPlaces">The number of decimal places.</param>
        /// <returns>The <see cref="PunchProcessorForPayPeriod"/> for the employee if one exists; otherwise, a new default one.</returns>
        /// <exception cref="System.Exception">Null exception, employee data for employee is null or _punchprocessors is null.</exception>
        /// <remarks>
        /// For an unknown employee this method returns a default PunchProcessorForPayPeriod.
        /// </remarks>
        private PunchProcessorForPayPeriod PunchProcessorForPayPeriodByEmployeeId(Guid employeeId, int decimalPlaces)
        {
            if (_punchprocessors == null)
            {
                throw new Exception("Null exception, _punchprocessors is null");
            }

            // An unknown employee gets a fresh processor spanning an empty period that starts and
            // ends now, using the instance's rules; it is not stored, so repeated calls build new
            // ones.
            if (!_punchprocessors.ContainsKey(employeeId))
            {
                return new PunchProcessorForPayPeriod(DateTime.Now, DateTime.Now, _overtimeRulesConfiguration, decimalPlaces);
            }

            // A stored null entry throws rather than falling back to the default processor.
            if (_punchprocessors[employeeId] == null)
            {
                throw new Exception("Null exception, employee data for employee is null");
            }

            return _punchprocessors[employeeId];
        }
        #endregion
        public DateTime payPeriodEndDate { get; set; }
    }
}
