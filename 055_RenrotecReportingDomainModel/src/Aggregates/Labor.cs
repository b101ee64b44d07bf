/*
 * Builds labor reports (payroll, timekeeping, labor summaries, labor cost by category, hourly
 * sales against labor) from time cards. It turns a date or date range into distinct pay period end
 * dates and loads each period's time cards from the sales data accessor. Each user's active
 * punches are run through a LaborProcessor over a one- or two-week window, and the processors,
 * user ids and configuration lookup tables go to the ReportBuilder Labor class. Multi-period
 * requests build processors in parallel and merge them under a lock. Each report method logs its
 * arguments, logs any exception and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Reporting.BI;
using CyvoFen.Reporting.BI.DTO.Labor;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using static CyvoFen.Reporting.BI.Classes.CheckFilter;
using CyvoFen.Reporting.Domain.ReportBuilder;

namespace Renrotec.Reporting.Domain.Model.Aggregates
{
	public class Labor
	{
		/// <summary>
		/// Supplies the job, user and labor category lookup tables and per-user multi-rate job pay
		/// rates that every report needs.
		/// </summary>
		private readonly IConfigurationData _configuration;
		/// <summary>
		/// Source of pay period end date resolution, time cards per pay period, and sales data for
		/// the hourly report.
		/// </summary>
		private readonly ISalesDataAccessor _salesData;

		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public Labor(IConfigurationData configuration, ISalesDataAccessor salesData)
		{
			_configuration = configuration;
			_salesData = salesData;
		}

		public List<PayRecordSummary> GetPayroll(DateTime payPeriodEndDate, bool oneWeekPayPeriod)
		{
			Log.DebugFormat("method called payPeriodEndDate={0}", payPeriodEndDate);
			try
			{
				List<Guid> userIds;
				// Passing the fourth argument selects the overload that forwards the timekeeping
				// flag. With true, time cards are queried with the full end date-time rather than
				// only its date part.
				var laborProcessor = GetLaborProcessorForPayPeriodEndDate(payPeriodEndDate, oneWeekPayPeriod, out userIds, true);
				// A null processor means the accessor returned no time cards for the period, so an
				// empty report is returned rather than an error.
				if (laborProcessor == null)
				{
					return new List<PayRecordSummary>();
				}
				// userIds holds every user with a time card in the period, including users whose
				// card had no active punches and so added nothing to the processor.
				return new CyvoFen.Reporting.Domain.ReportBuilder.Labor().GetPayroll(laborProcessor, userIds, _configuration.JobNamesById, _configuration.UserNamesById, _configuration.UserKeyCodesByUserId);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		public List<TimeRecordSummary> GetTimeKeeping(DateTime payPeriodEndDate)
		{
			Log.DebugFormat("method called payPeriodEndDate={0}", payPeriodEndDate);
			try
			{
				List<Guid> userIds;
				// Unlike GetPayroll, the period length comes from the server site setting, not
				// from a caller argument.
				var laborProcessor = GetLaborProcessorForPayPeriodEndDate(payPeriodEndDate, ApplicationSettings.ServerSite.OneWeekPayPeriod, out userIds, true);
				if (laborProcessor == null)
				{
					return new List<TimeRecordSummary>();
				}
				return new CyvoFen.Reporting.Domain.ReportBuilder.Labor().GetTimeKeeping(laborProcessor, userIds, _configuration.JobNamesById, _configuration.UserNamesById, _configuration.UserKeyCodesByUserId);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		public LaborSummary GetLaborSummary(DateTime startDate, DateTime endDate)
		{
			Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
			try
			{
				var userIds = new List<Guid>();
				var laborProcessors = new List<LaborProcessor>();
				// One entry per distinct pay period touched by the range. For example, a range
				// crossing one period boundary yields two end dates.
				List<DateTime> payPeriodEndDates = GetPayPeriodEndDates(startDate, endDate);
				// Fills both lists in place. Periods with no time cards add no processor and no
				// users.
				GetLaborProcessorsAndUserIds(payPeriodEndDates, userIds, laborProcessors);
				return new CyvoFen.Reporting.Domain.ReportBuilder.Labor().GetLaborSummary(
					startDate, endDate,
					laborProcessors, userIds, _configuration.JobNamesById, _configuration.UserNamesById, _configuration.UserKeyCodesByUserId);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		public LaborSummary GetLaborSummaryWithProcessor(DateTime startDate, DateTime endDate, List<LaborProcessor> laborProcessors)
		{
			Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
			try
			{
				var userIds = new List<Guid>();
				List<DateTime> payPeriodEndDates = GetPayPeriodEndDates(startDate, endDate);
				// Appends the newly built processors to the caller's list. Processors already in
				// that list stay in it and are passed to the builder as well, and the caller sees
				// the additions after return.
				GetLaborProcessorsAndUserIds(payPeriodEndDates, userIds, laborProcessors);
				return new CyvoFen.Reporting.Domain.ReportBuilder.Labor().GetLaborSummary(
					startDate, endDate,
					laborProcessors, userIds, _configuration.JobNamesById, _configuration.UserNamesById, _configuration.UserKeyCodesByUserId);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		public LaborSummary GetLaborSummaryWithProcessorForOwners(DateTime startDate, DateTime endDate, List<LaborProcessor> laborProcessors, List<Guid> ownerIds)
		{
			Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
			try
			{
				var userIds = new List<Guid>();
				List<DateTime> payPeriodEndDates = GetPayPeriodEndDates(startDate, endDate);
				// Processors are added for every period with time cards, but only users that
				// appear in ownerIds are passed on to the builder.
				GetLaborProcessorsAndUserIdsForOwners(payPeriodEndDates, userIds, laborProcessors, ownerIds);
				return new CyvoFen.Reporting.Domain.ReportBuilder.Labor().GetLaborSummary(
					startDate, endDate,
					laborProcessors, userIds, _configuration.JobNamesById, _configuration.UserNamesById, _configuration.UserKeyCodesByUserId);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		public List<CategoryLaborDataPoint> GetLaborCategorySummary(DateTime startDate, DateTime endDate, List<LaborProcessor> laborProcessors)
		{
			Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
			try
			{
				List<CategoryLaborDataPoint> categoryLaborDataPoints = new List<CategoryLaborDataPoint>();
				var dailyLaborJobRecords = new List<DailyLaborJobRecord>();

				// Walks every calendar day from the start date through the end date, both
				// inclusive, ignoring times of day.
				for (DateTime date = startDate.Date; date <= endDate.Date; date = date.AddDays(1))
				{
					// An empty job id list means no job filter is applied.
					foreach (DailyLaborJobRecord record in GetDailyLaborJobRecordsForBusinesDateWithProcessor(date, new List<Guid>(), laborProcessors))
					{
						// Keeps only the first record seen for each ClockInId, so a shift returned
						// for more than one day is counted once.
						if (!dailyLaborJobRecords.Any(x => x.ClockInId == record.ClockInId))
						{
							dailyLaborJobRecords.Add(record);
						}
					}
				}

				var jobsByLaborCategory = _configuration.JobsByLaborCategory;
				var laborCategoryNamesById = _configuration.LaborCategoryNamesById;

				// Calculate labor information for each entry
				foreach (DailyLaborJobRecord record in dailyLaborJobRecords)
				{
					// A job belongs to the first category whose job list contains it. Jobs in no
					// category fall into the Guid.Empty bucket titled "Uncategorized".
					var laborCategory = jobsByLaborCategory.Where(x => x.Value.Contains(record.JobId));
					Guid laborCategoryId = Guid.Empty;

					if (laborCategory.Any())
					{
						laborCategoryId = laborCategory.First().Key;
					}

					// One data point per category. Later records for the same category add their
					// TotalPay to the existing Value.
					CategoryLaborDataPoint categoryLabor = categoryLaborDataPoints.FirstOrDefault(dp => dp.CategoryId == laborCategoryId);

					if (categoryLabor == null)
					{
						categoryLaborDataPoints.Add(new CategoryLaborDataPoint()
						{
							CategoryId = laborCategoryId,
							Scale = 2,
							Title = string.Format("{0}", laborCategoryId != Guid.Empty && laborCategoryNamesById.ContainsKey(laborCategoryId)
								? laborCategoryNamesById[laborCategoryId]
								: "Uncategorized"),
							Value = record.TotalPay
						});
					}
					else
					{
						categoryLabor.Value += record.TotalPay;
					}
				}

				// Calculate percentages
				decimal totalValue = categoryLaborDataPoints.Sum(c => c.Value);
				foreach (CategoryLaborDataPoint category in categoryLaborDataPoints)
				{
					// A zero total gives every category 0 instead of dividing by zero.
					decimal percentage = totalValue != 0 ? category.Value / totalValue : 0;
					// Rounded to three decimals, for example 0.3333 becomes 0.333.
					category.Percentage = Math.Round(percentage, 3);
				}

				var sumAllPercentage = categoryLaborDataPoints.Sum(c => c.Percentage);

				//HACK: Round problem. Add the different to the greatest percentage.
				if (sumAllPercentage != 1 && categoryLaborDataPoints.Any())
				{
					// Adds the rounding gap to the largest share. Example: three equal categories
					// get 0.333 each, summing to 0.999, so the first of them in descending order
					// becomes 0.334. If all values are zero, every share is 0 and that first
					// category receives 1.
					var firstOrderByDesc = categoryLaborDataPoints.OrderByDescending(c => c.Percentage).First();
					firstOrderByDesc.Percentage = firstOrderByDesc.Percentage + (1 - sumAllPercentage);
				}

				return categoryLaborDataPoints;
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		public LaborSummary GetLaborSummaryForUsers(DateTime startDate, DateTime endDate, List<Guid> userIds)
		{
			Log.DebugFormat("method called startDate={0} endDate={1} userIds={2}", startDate, endDate, userIds);
			try
			{
				List<DateTime> payPeriodEndDates = GetPayPeriodEndDates(startDate, endDate);
				// Processors are built for all users in each period. The userIds filter is applied
				// by the builder.
				var laborProcessors = GetLaborProcessors(payPeriodEndDates);
				return new CyvoFen.Reporting.Domain.ReportBuilder.Labor().GetLaborSummaryForUsers(
					startDate, endDate,
					laborProcessors, userIds, _configuration.JobNamesById, _configuration.UserNamesById, _configuration.UserKeyCodesByUserId);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		public HourlySummary GetHourlySalesAndLabor(DateTime businessDate, List<Guid> jobIds)
		{
			// Strips the time of day so the exact BusinessDate comparison in the record filter can
			// match.
			businessDate = businessDate.Date;
			Log.DebugFormat("method called businessDate={0}, categories = {1}", businessDate,
				String.Join<Guid>(";", jobIds.ToArray()));
			try
			{
				// Only the Hour of the pay period end time is passed to the hourly report builder.
				DateTime payPeriodEndDate = GetPayPeriodEndDate(businessDate);
				List<DailyLaborJobRecord> laborData = GetDailyLaborJobRecordsForBusinesDate(businessDate, jobIds);
				// Sales for this single business date, including both open and closed checks.
				SalesProcessor salesData = Shared.GetSalesData(_configuration, _salesData, businessDate, businessDate, CheckOpenOrClosedFilter.OpenOrClosed);
				return new CyvoFen.Reporting.Domain.ReportBuilder.Labor().GetHourlySalesAndLabor(businessDate, payPeriodEndDate.Hour, laborData, salesData);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}

		/// <summary>
		/// Asks the accessor for the end of the period that is current now.
		/// </summary>
		internal DateTime CurrentPayPeriodEndDate { get { return _salesData.GetCurrentPayPeriodEndDateTime(); } }

		internal DateTime GetPayPeriodEndDate(DateTime businessDate)
		{
			// Uses 23:59:59 of the business date, so the accessor resolves the period from the end
			// of that day whatever time the caller passed.
			DateTime businessDateEndOfDay = new DateTime(businessDate.Year, businessDate.Month, businessDate.Day, 23, 59, 59);
			return _salesData.GetPayPeriodEndDateTime(businessDateEndOfDay);
		}

		private List<DateTime> GetPayPeriodEndDates(DateTime startBusinessDate, DateTime endBusinessDate)
		{
			var payPeriodEndDates = new List<DateTime>();
			// Several consecutive days map to the same end date, so the Contains check keeps the
			// list distinct. For example, ten days inside one period give a single entry.
			foreach (DateTime date in EachDay(startBusinessDate, endBusinessDate))
			{
				DateTime businessDateEndOfDay = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
				DateTime payPeriodEndDate = GetPayPeriodEndDate(businessDateEndOfDay);
				if (!payPeriodEndDates.Contains(payPeriodEndDate))
				{
					payPeriodEndDates.Add(payPeriodEndDate);
				}
			}
			return payPeriodEndDates;
		}

		public IEnumerable<DateTime> EachDay(DateTime from, DateTime thru)
		{
			// Both ends are inclusive by date. If from falls after thru, nothing is yielded.
			for (var day = from.Date; day.Date <= thru.Date; day = day.AddDays(1))
			{
				yield return day;
			}
		}

		internal List<DailyLaborJobRecord> GetDailyLaborJobRecordsForBusinesDate(DateTime businessDate, List<Guid> jobIds)
		{
			DateTime payPeriodEndDate = GetPayPeriodEndDate(businessDate);
			var dailyLaborJobRecords = new List<DailyLaborJobRecord>();

			// Records come from the full period's processor and are narrowed to the requested day
			// at the end.
			var laborData = GetDailyLaborJobRecords(payPeriodEndDate);

			if (jobIds.Any())
			{
				laborData = laborData.Where(djr => jobIds.Contains(djr.JobId)).ToList();
			}

			dailyLaborJobRecords.AddRange(laborData);

			// When the business date is the period's end date, records for that day can also sit
			// in the period ending 14 days later, so that period's records are added too.
			if (payPeriodEndDate.Date == businessDate.Date)
			{
				dailyLaborJobRecords.AddRange(GetDailyLaborJobRecords(payPeriodEndDate.AddDays(14)));
			}

			// Keeps only records whose BusinessDate exactly equals businessDate, so a business
			// date that still carries a time of day would match nothing.
			return dailyLaborJobRecords.Any() ? dailyLaborJobRecords.Where(o => o.BusinessDate == businessDate).ToList() : dailyLaborJobRecords;
		}

		internal List<DailyLaborJobRecord> GetDailyLaborJobRecordsForBusinesDateWithProcessor(DateTime businessDate, List<Guid> jobIds, List<LaborProcessor> laborProcessors)
		{
			DateTime payPeriodEndDate = GetPayPeriodEndDate(businessDate);
			var dailyLaborJobRecords = new List<DailyLaborJobRecord>();

			// Same lookup as GetDailyLaborJobRecordsForBusinesDate, but it reads from
			// caller-supplied processors instead of loading time cards. A missing processor yields
			// an empty list.
			var laborData = GetDailyLaborJobRecordsProcessors(payPeriodEndDate, laborProcessors) ?? new List<DailyLaborJobRecord>();

			if (jobIds.Any())
			{
				laborData = laborData.Where(djr => jobIds.Contains(djr.JobId)).ToList();
			}

			dailyLaborJobRecords.AddRange(laborData);

			if (payPeriodEndDate.Date == businessDate.Date)
			{
				// Looks for a processor keyed 14 days after the end date. If the caller's list has
				// none, nothing is added.
				dailyLaborJobRecords.AddRange(GetDailyLaborJobRecordsProcessors(payPeriodEndDate.AddDays(14), laborProcessors) ?? new List<DailyLaborJobRecord>());
			}

			return dailyLaborJobRecords.Any() ? dailyLaborJobRecords.Where(o => o.BusinessDate == businessDate).ToList() : dailyLaborJobRecords;
		}

		internal List<DailyLaborJobRecord> GetDailyLaborJobRecords(DateTime payPeriodEndDate)
		{
			Log.Debug("method called");
			List<Guid> userIds;
			// The three-argument call binds to the overload without the timekeeping flag. A null
			// processor yields an empty list.
			return GetLaborProcessorForPayPeriodEndDate(payPeriodEndDate, ApplicationSettings.ServerSite.OneWeekPayPeriod, out userIds)?.DailyLaborJobRecords ?? new List<DailyLaborJobRecord>();
		}

		internal List<DailyLaborJobRecord> GetDailyLaborJobRecordsProcessors(DateTime payPeriodEndDate, List<LaborProcessor> laborProcessors)
		{
			Log.Debug("method called");
			// Matches on exact equality of the processor's stored end date-time, so the time part
			// must agree with what GetPayPeriodEndDate returns. Returns null when no processor
			// matches.
			LaborProcessor result = laborProcessors.Where(l => l.payPeriodEndDate == payPeriodEndDate).FirstOrDefault();

			return result?.DailyLaborJobRecords;
		}

		internal LaborProcessor GetLaborProcessorForPayPeriodEndDate(DateTime payPeriodEndDate, bool oneWeekPayPeriod, out List<Guid> userIds, bool isFromGetTimeKeeping = false)
		{
			// The timekeeping flag decides whether the time-card query keeps the time part of the
			// end date or uses only its date.
			var cardsByUserIds = isFromGetTimeKeeping ? _salesData.GetTimeCardsByPayPeriodEndDate(payPeriodEndDate) : _salesData.GetTimeCardsByPayPeriodEndDate(payPeriodEndDate.Date);
			if (cardsByUserIds == null)
			{
				userIds = null;
				return null;
			}

			var overtimeRules = SystemSettings.Instance.GetOvertimeRules();

			// Taken from every key before the punch filter below, so users whose time card has no
			// punches are still listed.
			userIds = new List<Guid>(cardsByUserIds.Keys);
			var laborProcessor = new LaborProcessor
			{
				payPeriodEndDate = payPeriodEndDate
			};
			// Skips users whose card is null or has no ActivePunches collection.
			foreach (var cards in cardsByUserIds.Where(t => t.Value?.ActivePunches != null))
			{
				var activePunches = cards.Value.ActivePunches;
				var multiRates = _configuration.GetUserJobsWithMultipleRates(cards.Key) ?? new Dictionary<Guid, List<PayRate>>();
				// The window runs from the end date minus 7 or 14 days up to the end date. For
				// example, an end of the 28th with two-week periods starts at the 14th at the same
				// time.
				laborProcessor.ProcessPunches(cards.Key, activePunches, payPeriodEndDate.Subtract(oneWeekPayPeriod ? TimeSpan.FromDays(7) : TimeSpan.FromDays(14)), payPeriodEndDate,
					multiRates, overtimeRules, ServerSystemSetting.TimeRecordDecimalPlaces, true, isFromGetTimeKeeping);
			}
			return laborProcessor;
		}

		internal LaborProcessor GetLaborProcessorForPayPeriodEndDate(DateTime payPeriodEndDate, bool oneWeekPayPeriod, out List<Guid> userIds)
		{
			// Always queries with only the date part of the end date and passes false for the
			// timekeeping flag to ProcessPunches.
			var cardsByUserIds = _salesData.GetTimeCardsByPayPeriodEndDate(payPeriodEndDate.Date);
			if (cardsByUserIds == null)
			{
				userIds = null;
				return null;
			}

			var overtimeRules = SystemSettings.Instance.GetOvertimeRules();

			userIds = new List<Guid>(cardsByUserIds.Keys);
			var laborProcessor = new LaborProcessor
			{
				payPeriodEndDate = payPeriodEndDate
			};
			foreach (var cards in cardsByUserIds.Where(t => t.Value?.ActivePunches != null))
			{
				var activePunches = cards.Value.ActivePunches;
				var multiRates = _configuration.GetUserJobsWithMultipleRates(cards.Key) ?? new Dictionary<Guid, List<PayRate>>();
				laborProcessor.ProcessPunches(cards.Key, activePunches, payPeriodEndDate.Subtract(oneWeekPayPeriod ? TimeSpan.FromDays(7) : TimeSpan.FromDays(14)), payPeriodEndDate,
					multiRates, overtimeRules, ServerSystemSetting.TimeRecordDecimalPlaces, true, false);
			}
			return laborProcessor;
		}

		private void GetLaborProcessorsAndUserIds(List<DateTime> payPeriodEndDates, List<Guid> userIds, List<LaborProcessor> laborProcessors)
		{
			// Large initial capacity avoids regrowth while periods are merged. It is trimmed once
			// the loop ends.
			var tempUserIds = new List<Guid>(999999);
			var tempLaborProcessors = new List<LaborProcessor>(999999);
			var syncRoot = new object();
			// Periods are processed concurrently, so the accessor and configuration are called
			// from several threads at once.
			Parallel.ForEach(payPeriodEndDates, payPeriodEndDate =>
			{
				var newUsers = new List<Guid>();
				var laborProcessor = GetLaborProcessorForPayPeriodEndDate(payPeriodEndDate, ApplicationSettings.ServerSite.OneWeekPayPeriod, out newUsers);
				if (laborProcessor == null)
				{
					return;
				}
				// The lock serialises writes to the shared temporary lists. Processors are added
				// in completion order, not date order.
				lock (syncRoot)
				{
					// Merges each period's users without duplicates, so a user working in several
					// periods is listed once.
					foreach (var newUser in newUsers.Where(user => !tempUserIds.Contains(user)))
					{
						tempUserIds.Add(newUser);
					}
					laborProcessor.payPeriodEndDate = payPeriodEndDate;
					tempLaborProcessors.Add(laborProcessor);
				}
			});
			tempUserIds.TrimExcess();
			tempLaborProcessors.TrimExcess();
			// Copies results into the caller's lists only after every parallel iteration has
			// finished.
			userIds.AddRange(tempUserIds);
			laborProcessors.AddRange(tempLaborProcessors);
		}

		private void GetLaborProcessorsAndUserIdsForOwners(List<DateTime> payPeriodEndDates, List<Guid> userIds, List<LaborProcessor> laborProcessors, List<Guid> ownerIds)
		{
			var syncRoot = new object();
			// Unlike GetLaborProcessorsAndUserIds, this writes straight into the caller's lists
			// inside the lock rather than through temporary lists.
			Parallel.ForEach(payPeriodEndDates, payPeriodEndDate =>
			{
				var newUsers = new List<Guid>();
				var laborProcessor = GetLaborProcessorForPayPeriodEndDate(payPeriodEndDate, ApplicationSettings.ServerSite.OneWeekPayPeriod, out newUsers);
				if (laborProcessor == null)
				{
					return;
				}
				lock (syncRoot)
				{
					foreach (var newUser in newUsers.Where(user => !userIds.Contains(user)))
					{
						// A user is added only if it is in ownerIds and not already present.
						if (ownerIds.Contains(newUser)) { userIds.Add(newUser); }
					}
					laborProcessor.payPeriodEndDate = payPeriodEndDate;
					laborProcessors.Add(laborProcessor);
				}
			});
		}

		private List<LaborProcessor> GetLaborProcessors(List<DateTime> payPeriodEndDates)
		{
			var userIds = new List<Guid>();
			// Preallocated capacity, trimmed once the shared loader has filled the list. The
			// collected user ids are discarded.
			var laborProcessors = new List<LaborProcessor>(100000);
			GetLaborProcessorsAndUserIds(payPeriodEndDates, userIds, laborProcessors);
			laborProcessors.TrimExcess();
			return laborProcessors;
		}

	}
}
