/*
 * Schedules this server's daily background jobs and answers check queries against the in-memory
 * user sessions. Each configuration pushed by the source deletes every job this instance put in
 * the Quartz scheduler and registers a fresh set, chosen from site and system settings. Jobs and
 * triggers go into groups named by new GUIDs, so a group matcher finds exactly this instance's
 * jobs, both for deletion and for logging. Check lookups read through the session manager, and
 * outgoing messages go to subscribers through a synchronized subject. Dispose stops the
 * configuration feed before removing the jobs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.ServiceModel;
using Renrotec.DailyManagement.ScheduledProcesses;
using Renrotec.OrderManagement;
using log4net;
using NodaTime;
using CyvoFen.OrderEntry.CalculationEngine;
using Quartz;
using Quartz.Impl.Matchers;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.EntityFramework;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.ServiceAgent.TorveTec;
using Renrotec.SessionManagement;
using Renrotec.SmtpManagement;
using Renrotec.TimeClockManagement;
using Renrotec.TransactionManagement;
using Renrotec.DAL.Configuration;

namespace Renrotec.DailyManagement
{
	public class DailyManager : IDisposable
	{
		static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		private readonly List<JobKey> _scheduledJobs = new List<JobKey>();
		private readonly IDisposable _configurationSubscription;
		private readonly ISessionManager _sessionManager;
		private readonly IScheduler _scheduler;
		private const string SEPARATOR_STRING = "=================================================";

		/// <summary>
		/// A new GUID per instance keeps these jobs apart from any other jobs in the same
		/// scheduler, so deleting by group removes only this manager's jobs.
		/// </summary>
		private readonly string JOB_GROUP = Guid.NewGuid().ToString();
		private readonly string TRIGGER_GROUP = Guid.NewGuid().ToString();

		/// <summary>
		/// Built from the subject with Synchronize, so subscribers get notifications one at a time
		/// even if messages are published from several threads.
		/// </summary>
		public IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; }
		private readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();
		
		/// <summary>
		/// The subscription is made last: if the source emits at once on Subscribe,
		/// RescheduleDailyManagerTasks already has the scheduler and session manager it needs.
		/// </summary>
		public DailyManager(IObservable<OrderEntryConfiguration> configurationSource, ISessionManager sessionManager, IScheduler scheduler)
		{
			PublishedMessages = _publishedMessages.Synchronize();
			_sessionManager = sessionManager;
			_scheduler = scheduler;
			_configurationSubscription = configurationSource.Subscribe(RescheduleDailyManagerTasks);
		}

		/// <summary>
		/// Unsubscribing first means no configuration arriving during disposal can schedule jobs
		/// after they are deleted.
		/// </summary>
		public void Dispose()
		{
			_configurationSubscription.Dispose();
			DeleteScheduledJobs();
		}

		/// <summary>
		/// A fixed 06:00 time of day, independent of the configured start of business.
		/// </summary>
		public static TimeSpan BusinessStartTimespan
		{
			get
			{
				return TimeSpan.FromHours(6);
			}
		}

		public static TimeSpan SecondShiftStartTime
		{
			get
			{
				return TimeSpan.FromHours(16);
			}
		}

		/// <summary>
		/// An exception thrown by a subscriber during OnNext is logged here and not passed back to
		/// the caller.
		/// </summary>
		private void PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
		{
			try
			{
				_publishedMessages.OnNext(Tuple.Create(t, renrotecMsg));
			}
			catch (Exception ex)
			{
				Log.Error( ex);
			}
		}
	
		/// <summary>
		/// The envelope carries the ApplicationBusinessDayAdvanced event, while its payload is a
		/// SystemManagement tree holding a Source node with a DeviceId attribute and a container
		/// named after the action performed.
		/// </summary>
		private void CreateEndOfDayMessage(SystemEventArgs e)
		{
			Log.Debug("***************************************************************************");
			Log.Debug("***************************************************************************");
			Log.DebugFormat("System Event:  UserId = {0}; ActionPerformed = {1}; ServerId = {2}", e.UserId, e.ActionPerformed, e.ServerId);
			Log.Debug("***************************************************************************");
			Log.Debug("***************************************************************************");

			var renrotecMsg = new RenrotecMessage { SourceId = e.DeviceId, LocationId = e.LocationId, Event = RenrotecEvent.ApplicationBusinessDayAdvanced, Priority = MessagePriorityType.Low };
			var source = new MessageInfo { Name = "Source", Value = string.Empty };
			var deviceId = new MessageInfoAttrib { Name = "DeviceId", Value = e.DeviceId.ToString() };
			source.MessageAttrbutes.Add(deviceId);
			var msgInfo = new MessageContainer { Name = e.ActionPerformed.ToString() };
			source.Containers.Add(msgInfo);
			var messageText = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.SystemManagement, RenrotecEvent.SelfQuery, MessagePriorityType.Low, source, true);
			renrotecMsg.Payload = messageText;

			PublishMessage(RenrotecTopic.SystemManagement, renrotecMsg);
		}


		/// <summary>
		/// Gathers the checks of every session for the date and sorts them by check number, highest
		/// first; with no sessions the result is an empty list.
		/// </summary>
		public List<Check> GetChecksByBusinessDate(DateTime businessDate)
		{
			var userSessions = _sessionManager.GetUserSessionsforBusinessDate(businessDate);
			var checks = new List<Check>();
			if (userSessions != null)
			{
				foreach (var check in userSessions.Select(ls => ls.Checks))
				{
					checks.AddRange(check.ToList().ToArray());
				}
			}

			if (checks != null)
			{
				checks = checks.OrderByDescending(c => c.CheckNumber).ToList();
			}
			return checks;
		}

		/// <summary>
		/// Finds the check by number on the given date, then adds its child checks from that date
		/// through the current business date, one session query per day. Example: a date two days
		/// back gives three queries. Returns null if no check matches.
		/// </summary>
		public Check GetCheck(int transactionId, DateTime businessDate)
		{
			var check = GetCheckInBusinessDate(transactionId, businessDate);

			if (check != null)
			{
				if (check.RelatedChecks == null)
				{
					// Created only when missing, so the AddRange calls below always have a list to
					// add to.
					check.RelatedChecks = new List<Check>();
				}

				var today = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
				while (businessDate <=  today)
				{
					// Possible performance issue with a large number of locally-scoped checks, it might be better to persist the daysspanned property for a better performance rather than do several calls.
					// There is very little chance a store-and-forward check will span several days.
					check.RelatedChecks.AddRange(GetChildChecks(check.CheckId, businessDate));
					// Changes only the local copy of the parameter; the caller's DateTime is a
					// value and stays as it was.
					businessDate = businessDate.AddDays(1);
				}
			}

			return check;
		}

		/// <summary>
		/// A child is any check, in any session of that date, whose ParentCheckId equals the
		/// parent's CheckId.
		/// </summary>
		private IEnumerable<Check> GetChildChecks(Guid parentId, DateTime businessDate)
		{
			return _sessionManager.GetUserSessionsforBusinessDate(businessDate).SelectMany(us => us.Checks, (us, c) => 
							new { us, c })
							.Where(a => a.c.ParentCheckId == parentId)
							.Select(a => a.c).ToList();
						
		}

		/// <summary>
		/// The number is matched against CheckNumber; if several sessions hold the same number, the
		/// first one in enumeration order is returned.
		/// </summary>
		private Check GetCheckInBusinessDate(int transactionId, DateTime businessDate)
		{
			return _sessionManager.GetUserSessionsforBusinessDate(businessDate).SelectMany(us => us.Checks, (us, c) =>
                         new { us, c })
						.Where(a => a.c.CheckNumber == transactionId)
						.Select(a => a.c).FirstOrDefault();
		}

		/// <summary>
		/// A check counts as open while the sum of its applied payments is below its expected
		/// total. Example: expected 20.00 with payments of 5.00 and 10.00 gives 15.00, so it is
		/// returned. Only sessions flagged HasOpenChecks are scanned.
		/// </summary>
		public List<Check> GetOpenChecks()
		{
			List<Check> checks = null;

			var sessionsWithOpenChecks = GetSessionsWithOpenChecks();
			if (sessionsWithOpenChecks != null)
			{
				checks = sessionsWithOpenChecks.SelectMany(us => us.Checks, (us, c) =>
							new { us, c })
						.Where(a => a.c.AppliedPayments.Sum(p => p.Amount) < a.c.GetExpectedCheckTotal())
						.Select(a => a.c).ToList();
			}

			return checks;
		}



		#region schedule the day-end close

		/// <summary>
		/// Runs on each configuration value. Old jobs are deleted before new ones are added, so
		/// repeated configurations never pile up duplicate jobs. Any exception is logged and
		/// swallowed, and jobs scheduled before the failure stay in place.
		/// </summary>
		private void RescheduleDailyManagerTasks(OrderEntryConfiguration config)
		{
			try
			{
				// 1) Delete all the old jobs
				Log.Info("Deleting previously-scheduled jobs");
				DeleteScheduledJobs();

				// 2) Add all the jobs
				CreateTimeClockScheduledJobs(config);

				// The setting is read for this server's own site.
				if (StaffFacingSiteSettings.Instance.GetStaffFacingSiteSettingBySiteId(ApplicationSettings.ServerSite.SiteId).AutomaticallySendAdvanceOrdersToKitchen)
				{
					Log.Info("AutomaticallySendAdvanceOrdersToKitchen is enabled, creating schedule tasks");
					CreateAdvanceOrderScheduledJobs();
				}

				if  ( config.SystemSettings.Miscellaneous.AutomaticEndOfDay)
				{
					Log.Info("Automatic end-of-day is enabled, creating schedule tasks");
					CreateEndOfDayScheduledJobs(config);

					ITimeClockManager timeClockManager;
					// The business-date advance runs only when a time clock manager can be
					// obtained; otherwise it is skipped and logged.
					if (UnityConfiguration.Resolve<ITimeClockFactory>().TryGetTimeClockManager(out timeClockManager))
					{
						// Re-create the scheduler for the sessions based on the current business date (without firing the event)
						var houseKeeping = UnityConfiguration.Resolve<HouseKeeping>();
						houseKeeping.AdvanceToScheduledCurrentBusinessDate();
					}
					else
					{
						Log.Debug("Skipping end-of-day because no time clock is available");
					}
				}
				else
				{
					Log.Info("Manual end-of-day is enabled, not creating schedule tasks");
				}
			}
			catch (Exception ex)
			{
				Log.Error( ex);
			}
		}

		/// <summary>
		/// Adds two jobs: SessionsEndOfDay, which repeats every minute, and PurgeWCFLogs, which
		/// runs daily at the time of day 15 minutes after the next business day's configured start.
		/// Example: a 06:00 start gives a daily purge at 06:15.
		/// </summary>
		private void CreateEndOfDayScheduledJobs(OrderEntryConfiguration config)
		{
			Log.Debug("Building EOD jobs");
			Log.Debug(SEPARATOR_STRING);


			var currentBusinessDate = ApplicationSettings.GetCurrentBusinessDate();
			// The date is pushed forward one day, but only the time of day is used below.
			var nextBusinessDayStart = ApplicationSettings.GetConfiguredStartOfBusinessDateTime(currentBusinessDate.PlusDays(1));
			
			// Sync sessionData to Scheduler
			Log.DebugFormat( "Scheduling SessionsEndOfDay. Schedule = RepeatMinutelyForever");
			ScheduleJob<SessionsEndOfDay>(SimpleScheduleBuilder.RepeatMinutelyForever());

			// Add a daily recurring job to purge the WCF logs
			var wcfPurgeScheduleTime = nextBusinessDayStart.PlusMinutes(15);
			var wcfPurgeSchedule = this.CreateCronSchedule(wcfPurgeScheduleTime.TimeOfDay);
			Log.DebugFormat("Add daily recurring WCF purge job, Schedule = {0}", wcfPurgeSchedule);
			this.ScheduleJob<PurgeWCFLogs>(wcfPurgeSchedule);

			LogScheduledJobs(_scheduler);
		}


		/// <summary>
		/// The job runs daily at the hour and minute of the payroll day end worked out from the
		/// current time. A failure is logged, and the job list is still logged afterwards.
		/// </summary>
		private void CreateTimeClockScheduledJobs(OrderEntryConfiguration config)
		{
			try
			{
				Log.Debug("Building TimeClock jobs");
				Log.Debug(SEPARATOR_STRING);

				// Always schedule the 'force clock-out and time-card recalculation' job
				var payrollDayEndDateTime = ApplicationSettings.GetPayrollDayEndDateTime(DateTime.Now);
				var schedule = this.CreateCronSchedule(payrollDayEndDateTime);
				Log.DebugFormat("Add daily recurring time clock auto clock out job, Schedule = {0}", schedule);
				this.ScheduleJob<TimeClockEndOfDay>(schedule);
			}
			catch(Exception ex)
			{
				Log.Error(ex);
			}
			
			LogScheduledJobs(_scheduler);
		}


		/// <summary>
		/// The minute is taken from the start of business plus 15 minutes. Example: a 05:50 start
		/// becomes 06:05, so the job fires at 5 minutes past every hour.
		/// </summary>
		private void CreateAdvanceOrderScheduledJobs()
		{

			Log.Debug("Building Retrieve Advance Order jobs");

			// Always schedule the job after the next hour at quarter past near our start of business time
			int minute = (ServerSystemSetting.SiteInfo.StartOfBusinessTime.AddMinutes(15)).Minute;	

			Log.DebugFormat("Scheduling Retrieval Of Advance Orders. Schedule = Every hour at {0} minutes past the hour", minute.ToString());
			// Quartz cron fields are seconds, minutes, hours, day-of-month, month, day-of-week and
			// year; "?" leaves day-of-month unset while day-of-week is "*".
			var schedule = this.CreateCronSchedule(new CronExpression(string.Format("0 {0} * ? * * *", minute.ToString())));
			this.ScheduleJob<RetrieveAdvanceOrders>(schedule);



			LogScheduledJobs(_scheduler);
		}

		/// <summary>
		/// Blocks until Quartz has removed every job in this instance's group; Quartz removes a
		/// job's triggers along with the job.
		/// </summary>
		private void DeleteScheduledJobs()
		{
			var matcher = this.GetJobMatcherForThisInstance();
			var jobs = _scheduler.GetJobKeys(matcher).GetAwaiter().GetResult();
			// We have to new up a list here so that when we delete the jobs, they stay around for logging
			_scheduler.DeleteJobs(jobs.ToList()).GetAwaiter().GetResult();
		}

		private GroupMatcher<JobKey> GetJobMatcherForThisInstance()
		{
			return GroupMatcher<JobKey>.GroupEquals(JOB_GROUP);
		}

		/// <summary>
		/// For each trigger of each job in this instance's group, logs its start, end and next fire
		/// time in local time, with "Not set" or "None" when a value is null.
		/// </summary>
		private void LogScheduledJobs(IScheduler scheduler)
		{
			// Log all the scheduled jobs
			Log.DebugFormat("=================================================================");
			Log.DebugFormat("SCHEDULED JOBS IN GROUP = {0}", JOB_GROUP);
			Log.DebugFormat("=================================================================");

			var matcher = this.GetJobMatcherForThisInstance();
			foreach (var jobKey in scheduler.GetJobKeys(matcher).GetAwaiter().GetResult())
			{
				var detail = scheduler.GetJobDetail(jobKey).GetAwaiter().GetResult();
				// Keys whose job detail cannot be found are skipped.
				if (detail != null)
				{
					var triggers = scheduler.GetTriggersOfJob(jobKey).GetAwaiter().GetResult();
					foreach (var trigger in triggers)
					{
						var nextFiretime = trigger.GetNextFireTimeUtc();
						Log.DebugFormat("{0}Scheduled Job:{0}jobType: {1}, {0}Start: {2}, {0}End: {3}, {0}Next Fire: {4}{0}", 
							Environment.NewLine, 
							detail.JobType, 
							trigger.StartTimeUtc.ToLocalTime(),
							((trigger.EndTimeUtc == null) ? "Not set" : trigger.EndTimeUtc.Value.ToLocalTime().ToString()),
							((nextFiretime == null) ? "None" : nextFiretime.Value.ToLocalTime().DateTime.ToString()));
					}
				}
			}
		}

		/// <summary>
		/// A new GUID names the job, and its trigger is named from the same GUID, so each call
		/// registers a distinct job and never clashes with an existing key.
		/// </summary>
		private void ScheduleJob<T>(IScheduleBuilder schedule) where T : IJob
		{
			var newJobId = Guid.NewGuid();
			var newJobName = newJobId.ToString();
			var triggerName = newJobName + ".Trigger";

			var job = CreateJob<T>(newJobName);
			var trigger = CreateTrigger(schedule, triggerName);
			Log.DebugFormat("Scheduled Cron Trigger {0} jobId={1}, schedule={2}", typeof(T), newJobId, schedule);
			// Blocks until the scheduler has stored the job and its trigger.
			_scheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();
		}

		private ITrigger CreateTrigger(IScheduleBuilder schedule, string triggerName)
		{
			return TriggerBuilder.Create().WithIdentity(triggerName, TRIGGER_GROUP).WithSchedule(schedule).Build();
		}

		private IScheduleBuilder CreateCronSchedule(CronExpression cronExpression)
		{
			return CronScheduleBuilder.CronSchedule(cronExpression);
		}

		private IScheduleBuilder CreateCronSchedule(LocalTime timeOfDay)
		{
			// Only hour and minute are used, so seconds are dropped. With fire-and-proceed misfire
			// handling, a run missed while the scheduler was down fires once as soon as possible,
			// then the daily schedule resumes.
			return CronScheduleBuilder.DailyAtHourAndMinute(timeOfDay.Hour, timeOfDay.Minute).WithMisfireHandlingInstructionFireAndProceed();
		}

		private IScheduleBuilder CreateCronSchedule(DateTime timeOfDay)
		{
			// The DateTime is turned into a NodaTime value and only its time of day is kept, so
			// the date part never affects the schedule.
			return this.CreateCronSchedule(timeOfDay.ToLocalDateTime().TimeOfDay);

		}

		private IJobDetail CreateJob<T>(string jobName) where T : IJob
		{
			// The job goes into JOB_GROUP so the group matcher can find it for deletion and
			// logging.
			return JobBuilder.Create<T>().WithIdentity(jobName, JOB_GROUP).Build();
		}
		#endregion

		internal List<UserSession> GetSessionsWithOpenChecks()
		{
			return _sessionManager.GetAllSessions().Where(us => us.HasOpenChecks).ToList();
		}
		
		/// <summary>
		/// Writes every session, keyed by SessionId, into one binary-serialized DailySession record
		/// for the date, then clears the archived sessions. A duplicate SessionId makes
		/// Hashtable.Add throw.
		/// </summary>
		private static void FlushSessionsToDatabase(ISessionManager sessionMgr, DateTime businessDate, bool allowOpenChecks, List<UserSession> openSessions, Guid userId)
		{
			var allSessions = sessionMgr.GetAllSessions();
			// Copy all the sessions into a hashtable
			//      if we are allowing open checks, we need to exclude a any session that has open checks.
			//      it will remain in memory until all open checks are closed.
			var sessions = new Hashtable();
			foreach (var us in allSessions)
			{
				var addSession = true;
				// When allowOpenChecks is false, every session is written, open checks or not.
				if (allowOpenChecks && (openSessions.Where(os => os.SessionId == us.SessionId).Any()))
				{
					addSession = false;
				}
				if (addSession)
				{
					sessions.Add(us.SessionId, us);
				}
			}

			var dailySession = new DailySession()
			{
				BusinessDate = businessDate,
				DailySessionId = Guid.NewGuid(),
				SiteId = ApplicationSettings.ServerSite.SiteId,
				SiteServerId = ApplicationSettings.SiteServerId,
			};
			Log.DebugFormat("PerformCashout: Preparing to write to database. siteId={0}, siteServerId={1}", dailySession.SiteId, dailySession.SiteServerId);
			dailySession.SessionData = ObjUtils.Serialize(sessions, FormatterType.Binary);

			new DailySessionDal().InsertRecord(dailySession, userId);
			Log.InfoFormat("DailySession write for {0}", businessDate);

			// Runs only after the insert returns, so a failed insert leaves the archived sessions
			// in memory.
			sessionMgr.ClearArchiveSessions();
			Log.Debug("Archive Sessions Cleared.");
		}

		/// <summary>
		/// Writes the paid outs, keyed by PaymentId, into one binary-serialized DailyPaidOut
		/// record, then clears them. A duplicate PaymentId throws, and nothing is cleared unless
		/// the insert succeeds.
		/// </summary>
		private void FlushPaidOutsToDatabase(ISessionManager sessionMgr, DateTime businessDate, Guid userId)
		{
			var paidOuts = _sessionManager.GetPaidOuts();
			// Copy all the paid outs into a hashtable
			var hashTablePaidOuts = new Hashtable();
			foreach (var paidOut in paidOuts)
			{
				hashTablePaidOuts.Add(paidOut.PaymentId, paidOut);
			}

			var dailyPaidOut = new DailyPaidOut
			{
				BusinessDate = businessDate,
				DailyPaidOutId = Guid.NewGuid(),
				SiteId = ApplicationSettings.ServerSite.SiteId,
				SiteServerId = ApplicationSettings.SiteServerId,
			};
			Log.DebugFormat("PerformCashout: Preparing to write to database. siteId={0}, siteServerId={1}", dailyPaidOut.SiteId, dailyPaidOut.SiteServerId);
			dailyPaidOut.PaidOutData = ObjUtils.Serialize(hashTablePaidOuts, FormatterType.Binary);

			new DailyPaidOutDal().InsertRecord(dailyPaidOut, userId);
			Log.InfoFormat("DailyPaidOut write for {0}", businessDate);

			sessionMgr.ClearPaidOuts();
			Log.Debug("Paid Outs Cleared.");
		}

		/// <summary>
		/// An SmtpException becomes a FaultException carrying a RenrotecCommunicationException for
		/// service callers; other exceptions pass through unchanged.
		/// </summary>
		private static void SendSMTPReport(string subject, string body, IList<MailAddress> mailAddresses, bool sendAsHtml, string reference)
		{
			try
			{
				SmtpManager.Instance.SendMail(subject, body, mailAddresses, sendAsHtml, reference);
			}
			catch (SmtpException)
			{
				throw new FaultException<RenrotecCommunicationException>(
					new RenrotecCommunicationException(CommonResource.Unable_to_send_message),
					CommonResource.faultreason_InvalidDevice);
			}
		}
	}

    
}
