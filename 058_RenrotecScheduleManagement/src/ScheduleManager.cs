/*
 * Drives an external job scheduler through HTTP GET queries built from addresses in system
 * settings, and works out pickup and kitchen-submission times for orders. Each scheduler call
 * formats a query, sends it through WebUtility.CallWebService and treats any non-empty reply as
 * success. Update, pause, resume and cancel then build a JobChanged message and push it onto a
 * static subject shared by every instance, which subscribers read through PublishedMessages.
 * Adding a job uses the session id as the job id, so SetScheduledOrderTimeBySessionId can look up
 * the job's state by session id and choose between add and update. The timing methods combine the
 * kitchen lead time setting, the site's volume time and menu item prep times.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.DTO.OrderItems;
using log4net;


namespace Renrotec.ScheduleManagement
{
    public class ScheduleManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Placeholders in order: scheduler base address, operation name, start, end, interval,
        /// repeat count, recurring flag, callback URI, job id; DateTime arguments are rendered in
        /// the current culture's default format.
        /// </summary>
        private const string SchedulerAddJobQueryFormat = "{0}\\{1}?Start={2}&End={3}&Interval={4}&RepeatCount={5}&Reoccuring={6}&Uri={7}&JobId={8}";
        /// <summary>
        /// Same layout as the add query, except that the callback goes in a WSEndpointAddress
        /// parameter instead of Uri.
        /// </summary>
        private const string SchedulerUpdateJobQueryFormat = "{0}\\{1}?Start={2}&End={3}&Interval={4}&RepeatCount={5}&Reoccuring={6}&WSEndpointAddress={7}&JobId={8}";
        private const string SchedulerJobQueryFormat = "{0}\\{1}?JobId={2}";
        private const string ScheduledCallbackUriSuffix = "/json/SubmitScheduledOrderToKitchen?sessionId={0}";
        private const string AddJobWithURI = "AddJobWithURI";
        private const string CancelJob = "CancelJob";
        private const string UpdateJob = "UpdateJob";
        private const string PauseJob = "PauseJob";
        private const string ResumeJob = "ResumeJob";
        private const string GetJobScheduleState = "GetJobScheduleState";
        private readonly ICacheManager _cacheManager;
       
        #region "IObservable<RenrotecMessage>"
        /// <summary>
        /// One subject for the whole type, so messages published by any ScheduleManager instance
        /// reach every subscriber.
        /// </summary>
        private static readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();

        /// <summary>
        /// Synchronize wraps the subject once, at type initialization, so that observers are not
        /// called concurrently when several threads publish at the same time.
        /// </summary>
        public static IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; }
            = _publishedMessages.Synchronize();
        #endregion

        /// <summary>
        /// The cache manager is used only by CalcScheduledSubmitToKitchenTime, to look up menu item
        /// prep categories.
        /// </summary>
        public ScheduleManager(ICacheManager cacheManager)
        {
            _cacheManager = cacheManager;
        }

        /// <summary>
        /// Adds a one-shot job: start and end are both dateTime, with interval 1, repeat count 0
        /// and not recurring. The session id becomes the job id, which lets later calls address
        /// this job by session id. Returns true for any non-empty reply. Unlike the update path, no
        /// change message is published here. A missing scheduler or callback setting throws out of
        /// this method.
        /// </summary>
        public bool ScheduleOrderBySessionId(Guid sessionId, DateTime dateTime)
        {
            var addJobQuery = string.Format(SchedulerAddJobQueryFormat,
                                            SchedulerUrl,
                                            AddJobWithURI,
                                            dateTime,
                                            dateTime,
                                            1,
                                            0,
                                            false,
                                            // scheduler will call back into callbackuri. example: 
                                            // http://localhost/gamut/webapi/json/SubmitScheduledOrderToKitchen?sessionId=fe519234-664f-44ff-bb37-c83af4a66cdb
                                            (CallbackUrl + ScheduledCallbackUriSuffix), sessionId);

            var jobNumber = WebUtility.CallWebService(new Uri(addJobQuery));

            Log.InfoFormat("Scheduler:AddJob for sessionid:{0} using:{1} and returned JobNumber {2}.", sessionId,
                addJobQuery, jobNumber);

            return !string.IsNullOrEmpty(jobNumber);
        }

        /// <summary>
        /// Reschedules an existing job to a single run at dateTime. On a non-empty reply it
        /// publishes a JobChanged message with state Updated that carries the new time. sessionId
        /// appears only in the log; jobId selects the job.
        /// </summary>
        public bool UpdateScheduledOrderTime(Guid sessionId, Guid deviceId, Guid locationId, Guid jobId, JobType jobType, DateTime dateTime)
        {
            bool returnValue = false;

            var updateJobQuery = string.Format(SchedulerUpdateJobQueryFormat,
                                            SchedulerUrl,
                                            UpdateJob,
                                            dateTime,
                                            dateTime,
                                            1,
                                            0,
                                            false,
                                            // scheduler will call back into callbackuri. example: 
                                            // http://localhost/gamut/webapi/json/SubmitScheduledOrderToKitchen?sessionId=fe519234-664f-44ff-bb37-c83af4a66cdb
                                            (CallbackUrl + ScheduledCallbackUriSuffix), jobId);

            var jobNumber = WebUtility.CallWebService(new Uri(updateJobQuery));

            Log.InfoFormat("Scheduler:UpdateJob for job ID:{0} and sessionid:{1} using:{2} and returned JobNumber {3}.", jobId, sessionId,
                updateJobQuery,jobNumber);

            if (!string.IsNullOrEmpty(jobNumber))
            {
                var renrotecMessage = CreateOrderChangedMessage(deviceId, locationId, jobId, jobType, JobChangedState.Updated, dateTime);
                if (renrotecMessage != null)
                {
                    PublishMessage((RenrotecTopic)Topics.Locations, renrotecMessage);
                }

                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Only a NotFound state leads to adding a job. Every other state, including Error from a
        /// failed state query, takes the update path with the session id as the job id and
        /// JobType.Session.
        /// </summary>
        public bool SetScheduledOrderTimeBySessionId(Guid sessionId, Guid deviceId, Guid locationId, DateTime dateTime)
        {
            Log.DebugFormat("SetScheduledOrderTimeBySessionId called. sessionId={0}, deviceId={1}, locationId={2}, dateTime={3}", sessionId, deviceId, locationId, dateTime);
            if (GetScheduleState(sessionId) == JobScheduleState.NotFound)
            {
                Log.Debug("session not found. adding to scheduler.");
                return ScheduleOrderBySessionId(sessionId, dateTime);
            }

            Log.Debug("session found. updating scheduler.");
            return UpdateScheduledOrderTime(sessionId, deviceId, locationId, sessionId, JobType.Session, dateTime);
        }

        /// <summary>
        /// Pause, resume and cancel share one shape: a query with only JobId, success on any
        /// non-empty reply, then a JobChanged message with the matching state and no update time.
        /// sessionId appears only in the log line.
        /// </summary>
        public bool PauseScheduledOrder(Guid sessionId, Guid deviceId, Guid locationId, Guid jobId, JobType jobType)
        {
            bool returnValue = false;

            var pauseJobQuery = string.Format(SchedulerJobQueryFormat, SchedulerUrl, PauseJob, jobId);

            var jobNumber = WebUtility.CallWebService(new Uri(pauseJobQuery));

            Log.InfoFormat("Scheduler: Pause Job for job ID:{0} and sessionid:{1} using:{2} and returned JobNumber {3}.", jobId, sessionId, pauseJobQuery, jobNumber);
            
            if (!string.IsNullOrEmpty(jobNumber))
            {
                var renrotecMessage = CreateOrderChangedMessage(deviceId, locationId, jobId, jobType, JobChangedState.Paused);
                if (renrotecMessage != null)
                {
                    PublishMessage((RenrotecTopic)Topics.Locations, renrotecMessage);
                }
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Same pattern as PauseScheduledOrder, publishing the Resumed state.
        /// </summary>
        public bool ResumeScheduledOrder(Guid sessionId, Guid deviceId, Guid locationId, Guid jobId, JobType jobType)
        {
            var resumeJobQuery = string.Format(SchedulerJobQueryFormat, SchedulerUrl, ResumeJob, jobId);
            bool returnValue = false;
            var jobNumber = WebUtility.CallWebService(new Uri(resumeJobQuery));

            Log.InfoFormat("Scheduler: Resume Job for Job ID:{0} and sessionid:{1} using:{2} and returned JobNumber {3}.", jobId, sessionId, resumeJobQuery, jobNumber);

            if (!string.IsNullOrEmpty(jobNumber))
            {
                var renrotecMessage = CreateOrderChangedMessage(deviceId, locationId, jobId, jobType, JobChangedState.Resumed);
                if (renrotecMessage != null)
                {
                    PublishMessage((RenrotecTopic)Topics.Locations, renrotecMessage);
                }

                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Same pattern as PauseScheduledOrder, publishing the Canceled state.
        /// </summary>
        public bool CancelScheduledOrder(Guid sessionId, Guid deviceId, Guid locationId, Guid jobId, JobType jobType)
        {
            bool returnValue = false;
            var cancelJobQuery = string.Format(SchedulerJobQueryFormat, SchedulerUrl, CancelJob, jobId);
            var jobNumber = WebUtility.CallWebService(new Uri(cancelJobQuery));

            Log.InfoFormat("Scheduler: Cancel Job for job ID:{0} and sessionid:{1} using:{2} and returned JobNumber {3}.", jobId, sessionId, cancelJobQuery, jobNumber);

            if (!string.IsNullOrEmpty(jobNumber))
            {
                var renrotecMessage = CreateOrderChangedMessage(deviceId, locationId, jobId, jobType, JobChangedState.Canceled);
                if (renrotecMessage != null)
                {
                    PublishMessage((RenrotecTopic)Topics.Locations, renrotecMessage);
                }

                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Parses the scheduler's reply as an integer and casts it to JobScheduleState, so the
        /// reply is matched by enum position; for example, 6 means NotFound. A null reply converts
        /// to 0, which is Normal. Any exception is logged and turned into Error instead of being
        /// thrown, including a missing SchedulerUrl setting, a failed call or a non-numeric reply.
        /// </summary>
        public JobScheduleState GetScheduleState(Guid jobId)
        {
            var jobState = JobScheduleState.NotFound;

            try
            {
                var getScheduleStateQuery = string.Format(SchedulerJobQueryFormat,
                                                          SchedulerUrl,
                                                          GetJobScheduleState,
                                                          jobId);

                var queryResult = WebUtility.CallWebService(new Uri(getScheduleStateQuery));

                Log.InfoFormat("Scheduler: GetJobScheduleState for job ID:{0} returned {1}.", jobId, queryResult);

                jobState = (JobScheduleState)Convert.ToInt32(queryResult);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                jobState = JobScheduleState.Error;
            }

            return jobState;
        }

        /// <summary>
        /// The earliest allowed pickup is the server's local now plus KitchenLeadTime and the
        /// site's VolumeTime, in minutes. The requested time wins only when it is at or after that
        /// point. Example: now 12:00, lead 15 and volume 10 give 12:25, so a request for 12:20
        /// returns 12:25, while a request for 12:40 returns 12:40.
        /// </summary>
        public DateTime DetermineValidatePickUpTime(Guid siteId, DateTime pickupTime)
        {
            var bestPickupTime = DateTime.Now;
            Log.DebugFormat("Server's Date/Time {0}", bestPickupTime);
            bestPickupTime = bestPickupTime.AddMinutes(KitchenLeadTime); //add Kitchen lead time 
            bestPickupTime = bestPickupTime.AddMinutes(VolumeTime(siteId)); //add Volume time
            Log.DebugFormat("pickuptime:{0} BestPickupTime:{1}", pickupTime, bestPickupTime);
            if (DateTime.Compare(pickupTime, bestPickupTime) >= 0)
            {
                Log.Debug("Selected passed pickup time as the best time");
                bestPickupTime = pickupTime;
            }

            return bestPickupTime;
        }

        /// <summary>
        /// Works backward from pickup. It subtracts KitchenLeadTime, then subtracts from that point
        /// either the site's volume time or the longest prep time among the order's items, and
        /// keeps whichever result is earlier. Example: pickup 13:00 with lead 15 gives 12:45;
        /// volume 10 gives 12:35; a 900-second prep category gives 12:30, so the method returns
        /// 12:30.
        /// </summary>
        public DateTime CalcScheduledSubmitToKitchenTime(UserSession userSession, DateTime pickupTime)
        {
            var finalSubmitToKitchenTime = pickupTime.AddMinutes(KitchenLeadTime * -1); //subtract KitchenLeadTime
            var submitToKitchenByVolumeTime = finalSubmitToKitchenTime.AddMinutes(VolumeTime(userSession.SiteId) * -1); //subtract volume time

            //find longest prep-category time
            var maxPrepTimeInSeconds = 0;
            // A missing order or item list leaves the maximum at 0, so the prep candidate is just
            // pickup minus lead time.
            if (userSession.Order?.OrderItems != null)
            {
                foreach (OrderItem orderItem in userSession.Order.OrderItems)
                {
                    // Items not found in the menu cache, or found without a prep category, count
                    // as 0 seconds.
                    var itemPrepInSeconds = _cacheManager.CALSAVOJson.CacheData.MenuItems.GetItemByMenuItemIdWithPrepCategory(orderItem.MenuItemId)?.PrepCategory?.PrepTimeInSeconds ?? 0;
                    if (itemPrepInSeconds > maxPrepTimeInSeconds)
                    {
                        maxPrepTimeInSeconds = itemPrepInSeconds;
                    }
                }
            }

            var submitMaxPrepTimeTime = finalSubmitToKitchenTime.AddSeconds(maxPrepTimeInSeconds * -1);

            // The volume and prep times are alternatives measured from the same point, not added
            // together; only the earlier result is kept.
            finalSubmitToKitchenTime = submitToKitchenByVolumeTime < submitMaxPrepTimeTime ? submitToKitchenByVolumeTime : submitMaxPrepTimeTime;
            return finalSubmitToKitchenTime;
        }

        /// <summary>
        /// Loads the site through a new SiteDal on every call and returns its VolumeTime, which
        /// callers add as minutes.
        /// </summary>
        public int VolumeTime(Guid siteId)
        {
            Log.DebugFormat("VolumeTime called. siteId={0}", siteId);
            var siteDal = new SiteDal();
            var site = siteDal.SelectRecordById(siteId);
            return site.VolumeTime;
        }

        /// <summary>
        /// Read from settings on every access and used as minutes. An empty or missing value falls
        /// back to 15, and a non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        public int KitchenLeadTime
        {
            get
            {
                int kitchenLeadTime = 15;  //default value
                var timeValue = SystemSettings.Instance.GetSettingValue("Scheduling", "KitchenLeadTime");
                if (!string.IsNullOrEmpty(timeValue))
                {
                    kitchenLeadTime = Convert.ToInt32(timeValue); 
                }
                return kitchenLeadTime; 
            }
        }
        /// <summary>
        /// Base address placed first in every scheduler query. A missing value throws, which
        /// escapes every scheduler method except GetScheduleState, where it becomes Error.
        /// </summary>
        private string SchedulerUrl
        {
            get
            {
                var result = SystemSettings.Instance.GetSettingValue("Scheduling", "CyvoFenSchedulerUrl");
                if (string.IsNullOrEmpty(result))
                {
                    throw new NullReferenceException("System Setting is missing: CyvoFenSchedulerUrl");
                }

                return result;
            }
        }

        /// <summary>
        /// Combined with ScheduledCallbackUriSuffix to form the address the scheduler calls back
        /// when the job runs. It is read on each add or update and throws if missing.
        /// </summary>
        private string CallbackUrl
        {
            get
            {
                var result = SystemSettings.Instance.GetSettingValue("Scheduling", "ScheduledCallbackUri");

                if (string.IsNullOrEmpty(result))
                {
                    throw new NullReferenceException("System Setting is missing: ScheduledCallbackUri");
                }

                return result;
            }
        }

        /// <summary>
        /// Builds the Locations-topic JobChanged payload: a Source info node holding DeviceId,
        /// JobId, JobType as the enum name, JobChangedState as its integer value and, only when
        /// given, UpdateTime as current-culture DateTime text. The returned message also carries
        /// the device as SourceId and the location id.
        /// </summary>
        private static RenrotecMessage CreateOrderChangedMessage(Guid deviceId, Guid locationId, Guid jobId, JobType jobType, JobChangedState jobChangedState, DateTime? updateTime = null)
        {
            var messageInfo = new MessageInfo { Name = "Source", Value = string.Empty };

            var deviceIdMessageInfoAttrib = new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() };
            messageInfo.MessageAttrbutes.Add(deviceIdMessageInfoAttrib);
            var JobIdMessageInfoAttrib = new MessageInfoAttrib { Name = "JobId", Value = jobId.ToString() };
            messageInfo.MessageAttrbutes.Add(JobIdMessageInfoAttrib);
            var jobTypeMessageInfoAttrib = new MessageInfoAttrib { Name = "JobType", Value = jobType.ToString() };
            messageInfo.MessageAttrbutes.Add(jobTypeMessageInfoAttrib);
            var jobStateMessageInfoAttrib = new MessageInfoAttrib { Name = "JobChangedState", Value = $"{(int)jobChangedState}" };
            messageInfo.MessageAttrbutes.Add(jobStateMessageInfoAttrib);
            if (updateTime != null)
            {
                var updateTimeMessageInfoAttrib = new MessageInfoAttrib { Name = "UpdateTime", Value = updateTime.ToString() };
                messageInfo.MessageAttrbutes.Add(updateTimeMessageInfoAttrib);
            }

            var xmlMessage = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.Locations, RenrotecEvent.JobChanged, MessagePriorityType.Normal, messageInfo, true);
            var renrotecMessage = new RenrotecMessage { SourceId = deviceId, LocationId = locationId, Event = RenrotecEvent.JobChanged, Priority = MessagePriorityType.Normal, Payload = xmlMessage };
            
            return renrotecMessage;
        }

        /// <summary>
        /// Subject.OnNext runs subscribers synchronously, so a subscriber's exception surfaces
        /// here. It is logged and swallowed, so the scheduler operation still returns true.
        /// </summary>
        private void PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
        {
            try
            {
                _publishedMessages.OnNext(new Tuple<RenrotecTopic, RenrotecMessage>(t, renrotecMsg));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }

    /// <summary>
    /// Sent in change messages by name, so renaming a member changes what subscribers receive.
    /// </summary>
    [Serializable]
    public enum JobType
    {
        Check,
        Session,
        Receipt,
        PreOrder,
        SubmitToKitchenJobAuto,
        SubmitToKitchenJobManual,
        KitchenSubmission
    }

    /// <summary>
    /// Sent in change messages as an integer value, Updated 0 through Resumed 3, so member order
    /// must stay fixed.
    /// </summary>
    [Serializable]
    public enum JobChangedState
    {
        Updated,
        Paused,
        Canceled,
        Resumed
    }

    /// <summary>
    /// Cast directly from the scheduler's numeric reply, so member order must match the scheduler's
    /// numbering.
    /// </summary>
    [Serializable]
    public enum JobScheduleState
    {
        Normal,
        Paused,
        Complete,
        Error,
        Blocked,
        None,
        NotFound,
        NotScheduled,
        MarkedForCancellation
    }
}
