/*
 * Wraps one shared Quartz scheduler that stores, fires and inspects jobs keyed by a job Guid.
 * Instance creates and starts it on first use, choosing an in-memory or SQL Server job store from
 * app settings. ScheduleJob puts the job's parameters in its JobDataMap and pairs the job with a
 * simple trigger named after it. The cancel, pause, resume, state and info methods find the job by
 * that Guid string in the "Jobs" group and the trigger by "<id>.Trigger" in "Triggers". ExecuteJob
 * makes the actual callback, and Quartz's async calls are blocked on with
 * GetAwaiter().GetResult().
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel;
using Quartz;
using Quartz.Impl;
using Quartz.Util;
using System.Configuration;
using System.Net;
using System.IO;

using CyvoFen.Scheduler.Exceptions;
using CyvoFen.Communications.Scheduler.FileServer;

namespace CyvoFen.Scheduler
{
    public class ScheduleSingleton
    {
        /// <summary>
        /// These values match the "1" and "2" that InitSettings reads from the quartz.jobstoretype
        /// setting.
        /// </summary>
        private enum QuartzJobStoreType
        {
            RAMJobStore = 1,
            AdoJobStore = 2,
        }
        /// <summary>
        /// Holds the shared object returned by Instance; it stays null until a start succeeds.
        /// </summary>
        private static ScheduleSingleton instance;

        private ISchedulerFactory quartzschedulefactory;
        private Quartz.IScheduler quartzschedule;
        /// <summary>
        /// Starts as the in-memory store; InitSettings overwrites it during Start.
        /// </summary>
        private QuartzJobStoreType quartzjobstoretype = QuartzJobStoreType.RAMJobStore;

        /// <summary>
        /// Every job is stored under this group, and GetJobNamesFromQuartz lists only this group,
        /// so the lookups below see only jobs scheduled here.
        /// </summary>
        private const string GroupName = "Jobs";
        /// <summary>
        /// Public so that the Scheduler service logs through the same "root" logger.
        /// </summary>
        public readonly log4net.ILog log;
        /// <summary>
        /// Read once when the object is built; Start uses it only for the database store.
        /// </summary>
        private string quartzconnectionstring = ConfigurationManager.AppSettings["quartz.dataSource.default.connectionString"];
        
        /// <summary>
        /// Protected, so code outside subclasses gets the object only through Instance.
        /// </summary>
        protected ScheduleSingleton()
        {
            log = log4net.LogManager.GetLogger("root");
        }

        /// <summary>
        /// Creates and starts the scheduler on the first call and returns the same object on later
        /// calls. If Start fails, the field is reset to null before the throw, so the next call
        /// attempts a fresh start instead of returning a scheduler that never ran.
        /// </summary>
        public static ScheduleSingleton Instance()
        {
            if (instance == null)
            {
                instance = new ScheduleSingleton();
                if (!instance.Start())
                {
                    instance = null;
                    throw new Exception("The ScheduleSingleton has failed to start");
                }
            }

            return instance;
        }
        private bool Start()
        {
            try
            {
                InitSettings();
                // The database store is used only when the setting is "2" and the connection
                // string is not empty. Every other case falls back to the in-memory store, whose
                // jobs are lost when the process exits.
                if(quartzjobstoretype == QuartzJobStoreType.AdoJobStore & quartzconnectionstring !="")
                {
                    log.Info("Using Quartz AdoJobStore for " + quartzconnectionstring);
                    NameValueCollection properties = new NameValueCollection();
                    
                    // Configures Quartz's transactional ADO store on SQL Server, with tables
                    // prefixed QRTZ_, row-lock updates for locking, and binary serialization of
                    // job data. The instance name and id are fixed values.
                    properties["quartz.scheduler.instanceName"] = "CyvoFenScheduler"; 
                    properties["quartz.scheduler.instanceId"] = "CyvoFenScheduler"; 
                    properties["quartz.jobStore.type"] = "Quartz.Impl.AdoJobStore.JobStoreTX, Quartz"; 
                    properties["quartz.jobStore.dataSource"] = "default"; 
                    properties["quartz.jobStore.tablePrefix"] = "QRTZ_"; 
                    properties["quartz.jobStore.lockHandler.type"] = "Quartz.Impl.AdoJobStore.UpdateLockRowSemaphore, Quartz";
                    properties["quartz.dataSource.default.connectionString"] = quartzconnectionstring; 
                    properties["quartz.dataSource.default.provider"] = "SqlServer";
                    properties["quartz.serializer.type"] = "binary"; 
                    quartzschedulefactory = new StdSchedulerFactory(properties);
                }
                else
                {
                    log.Info("Using Quartz RAMJobStore");
                    quartzschedulefactory = new StdSchedulerFactory();
                }
                log.Debug("Quartz Schedule Factory Created");
                // GetScheduler and Start are async in Quartz. Blocking on them here means Start
                // returns only after the scheduler is running.
                quartzschedule = quartzschedulefactory.GetScheduler().GetAwaiter().GetResult();
                log.Debug("Starting Quartz Scheduler");
                quartzschedule.Start().GetAwaiter().GetResult();
                log.Debug("Quartz schedule started");
                return true;
            }
            catch (Exception e)
            {
                // If the scheduler had already started before the error, it is shut down. The
                // error is then logged and false is returned, so Instance discards this object.
                if (quartzschedule != null && quartzschedule.IsStarted)
                {
                    quartzschedule.Shutdown(false).GetAwaiter().GetResult();
                }
                log.Error(e);
                return false;
            }
        }

        /// <summary>
        /// Passing false shuts down without waiting for running jobs. This needs a scheduler
        /// created by a successful Start.
        /// </summary>
        public void Stop()
        {
            quartzschedule.Shutdown(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Maps the quartz.jobstoretype setting: "2" selects the database store, while "1", a
        /// missing setting, or any other text selects the in-memory store.
        /// </summary>
        private void InitSettings()
        {
            switch (ConfigurationManager.AppSettings["quartz.jobstoretype"])
            {
                case "1":
                    quartzjobstoretype = QuartzJobStoreType.RAMJobStore;
                    break;
                case "2":
                    quartzjobstoretype = QuartzJobStoreType.AdoJobStore;
                    break;
                default:
                    quartzjobstoretype = QuartzJobStoreType.RAMJobStore;
                    break;
            }
        }

        /// <summary>
        /// Builds a Quartz job named jobId.ToString() and a SimpleTrigger named
        /// "&lt;jobId&gt;.Trigger", schedules both, and returns jobId unchanged. The JobDataMap
        /// carries every parameter so that FileServicesJobExecutor and GetJobInfo can read them
        /// back by key. Quartz rejects a second job with the same name in the group, so UpdateJob
        /// cancels the old job before calling this.
        /// </summary>
        public Guid ScheduleJob(DateTime? Start, DateTime? End, ScheduleInterval Interval, int RepeatCount, bool Reoccuring, string WSEndpointAddress, Guid jobId, EndPointCallBackType endPointCallBackType)
        {

            bool IS_TRUE = true;
            log.Debug("Schedule Job Called");
            JobDetailImpl jobDetail = new JobDetailImpl();
            Quartz.Impl.Triggers.SimpleTriggerImpl trigger;

            jobDetail.Name = jobId.ToString();
            jobDetail.Group = GroupName;
            // Quartz creates a FileServicesJobExecutor for each firing.
            jobDetail.JobType = typeof(FileServicesJobExecutor);


            // A start in the past is moved to now: a Start of 09:00 requested at 10:00 is stored
            // and used as 10:00. The Scheduler service passes non-nullable dates, so Start holds a
            // value on that path.
            if (Start < DateTime.Now)
            {
                jobDetail.JobDataMap["Start"] = DateTime.Now;
                Start = DateTime.Now;
            }
            else
            {
                jobDetail.JobDataMap["Start"] = Start;
            }

            // End gets the same clamp to now when it lies in the past.
            if (End < DateTime.Now)
            {
                jobDetail.JobDataMap["End"] = DateTime.Now;
                End = DateTime.Now;
            }
            else
            {
                jobDetail.JobDataMap["End"] = End;
            }

            // These keys and value types must match the casts in GetJobInfo.
            jobDetail.JobDataMap["Interval"] = Interval;
            jobDetail.JobDataMap["RepeatCount"] = RepeatCount;
            jobDetail.JobDataMap["Reoccuring"] = Reoccuring;
            jobDetail.JobDataMap["WSEndpointAddress"] = WSEndpointAddress;
            jobDetail.JobDataMap["EndPointCallBackType"] = endPointCallBackType;
            
            // GetJobScheduleState and GetJobInfo rebuild this exact key, so changing its format
            // here breaks their trigger lookups.
            trigger = new Quartz.Impl.Triggers.SimpleTriggerImpl(jobDetail.Name + ".Trigger", "Triggers");
            // Quartz keeps times in UTC, so local times are converted here. A DateTime with Kind
            // Unspecified is treated as local by ToUniversalTime.
            trigger.StartTimeUtc = Start.Value.ToUniversalTime();
            trigger.EndTimeUtc = End.Value.ToUniversalTime();
            
            // Any interval not listed here leaves RepeatInterval at the trigger's default.
            switch (Interval)
            {
                case ScheduleInterval.Secondly:
                    trigger.RepeatInterval = TimeSpan.FromSeconds(1);
                    break;
                case ScheduleInterval.Minutely:
                    trigger.RepeatInterval = TimeSpan.FromMinutes(1);
                    break;
                case ScheduleInterval.Hourly:
                    trigger.RepeatInterval = TimeSpan.FromHours(1);
                    break;
                case ScheduleInterval.Daily:
                    trigger.RepeatInterval = TimeSpan.FromDays(1);
                    break;

            }
            // A recurring job repeats without limit until End. Otherwise RepeatCount counts the
            // firings after the first, so 3 means four firings in all, still cut off at End.
            if (Reoccuring)
            {
                if (Reoccuring == IS_TRUE)
                {
                    trigger.RepeatCount = Quartz.Impl.Triggers.SimpleTriggerImpl.RepeatIndefinitely;
                }
            }
            else
            {
                trigger.RepeatCount = RepeatCount;
            }
            quartzschedule.ScheduleJob(jobDetail, trigger).GetAwaiter().GetResult();
            log.Debug("Scheded Job:" + jobId.ToString());
            return jobId;
        }

        /// <summary>
        /// Reads the existing job's callback type before cancelling it, then schedules the job
        /// again under the same Guid, so its fire history restarts. An unknown Guid makes
        /// GetJobInfo throw a JobNotFoundException fault before anything is scheduled. The Restful
        /// branch runs only when CancelJob finds nothing to delete.
        /// </summary>
        public Guid UpdateJob(DateTime? Start, DateTime? End, ScheduleInterval Interval, int RepeatCount, bool Reoccuring, string WSEndpointAddress, Guid JobId)
        {
            FileServicesJobInfo jobInfo = GetJobInfo(JobId);
            if (jobInfo != null && CancelJob(JobId))
            {
                return ScheduleJob(Start, End, Interval, RepeatCount, Reoccuring, WSEndpointAddress, JobId, jobInfo.EndPointCallBackType);
            }
            else
            {
                return ScheduleJob(Start, End, Interval, RepeatCount, Reoccuring, WSEndpointAddress, JobId, EndPointCallBackType.Restful);
            }
        }

        /// <summary>
        /// Checks membership first, so an unknown id returns false without calling DeleteJob.
        /// Deleting the job also removes its trigger.
        /// </summary>
        public bool CancelJob(Guid JobId)
        {            
            if (GetJobNamesFromQuartz().Contains(JobId.ToString()))
            {
                log.Debug("Canceling Job:" + JobId.ToString());
                quartzschedule.DeleteJob(new JobKey(JobId.ToString(), GroupName)).GetAwaiter().GetResult();
                return true;
            }
            else
            {
                log.Debug("Cancel Job called but Job was not found:" + JobId.ToString());
                return false;
            }
        }

        /// <summary>
        /// Cancels each job in the group in turn and stops at the first false. With no jobs the
        /// loop never runs and the result is false; with three jobs all deleted the result is true.
        /// The names parse back to Guid because ScheduleJob names jobs with jobId.ToString().
        /// </summary>
        public bool CancelAllJobs()
        {
            string[] jobNames = quartzschedule.GetJobKeys(Quartz.Impl.Matchers.GroupMatcher<JobKey>.GroupEquals(GroupName)).GetAwaiter().GetResult().Select(k => k.Name).ToArray();
            bool returnValue= false;
            foreach(string jobName in jobNames)
            {
                returnValue = CancelJob(new Guid(jobName));
                if(!returnValue)
                {
                    return false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Pausing acts on the job's triggers; an id not in the group returns false.
        /// </summary>
        public bool PauseJob(Guid jobId)
        {
            if (GetJobNamesFromQuartz().Contains(jobId.ToString()))
            {
                quartzschedule.PauseJob(new JobKey(jobId.ToString(), GroupName)).GetAwaiter().GetResult();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resumes the triggers paused by PauseJob; an id not in the group returns false.
        /// </summary>
        public bool ResumeJob(Guid jobId)
        {
            if (GetJobNamesFromQuartz().Contains(jobId.ToString()))
            {
                quartzschedule.ResumeJob(new JobKey(jobId.ToString(), GroupName)).GetAwaiter().GetResult();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Makes the callback for one firing and returns whether it was made. Difs calls the file
        /// server WCF client built from a configuration name and an address. Restful sends an HTTP
        /// POST. Any other callback type leaves the result false. Errors are logged and rethrown,
        /// never turned into false.
        /// </summary>
        public bool ExecuteJob(string jobId, string WSEndpointConfigurationName, string WSEndpointAddress, EndPointCallBackType endPointCallBackType)
        {
            bool executed = false;

            try
            {
                switch (endPointCallBackType)
                {
                    case EndPointCallBackType.Difs:
                        FileServerServiceClient client = new FileServerServiceClient(WSEndpointConfigurationName,WSEndpointAddress);
                        log.Debug("Executing DIFS Job:" + jobId);
                        executed = client.ExecuteJob(new Guid(jobId));
                        break;

                    case EndPointCallBackType.Restful:
                        log.Debug("Executing RESTful Call:" + jobId);

                        // The address is a format template: with ".../run/{0}" and job id X, the
                        // call goes to ".../run/X". An address without {0} is used as it is.
                        string uriString = string.Format(WSEndpointAddress, jobId);

                        try {
                            var uri = new Uri(uriString);
                            log.DebugFormat("RESTful call URI: {0}", uri.AbsoluteUri);
                            WebRequest request = WebRequest.Create(uri);
                            request.ContentType = "text/json";
                            request.Method = "POST";

                            using (var writer = new StreamWriter(request.GetRequestStream()))
                            {
                                // Doubled braces are literal in string.Format, so the body is
                                // {"sessionId":"<jobId>"}.
                                var urlText = string.Format("{{\"sessionId\":\"{0}\"}}", jobId);
                                writer.Write(urlText);
                            }

                            // For HTTP, GetResponse throws on an error status, and that lands in
                            // the catch below. The response is closed so its connection is
                            // released.
                            WebResponse resp = request.GetResponse();
                            log.InfoFormat("Executed call to provider. {0} ret:{1}", WSEndpointAddress, resp);
                            resp.Close();
                            executed = true;
                        }
                        catch (Exception ex) {
                            log.Error(ex);
                            log.ErrorFormat("Unable to call provider. located at {0}", WSEndpointAddress);
                            throw;
                        }
                        break;
                }
            }
            catch(Exception e)
            {         
                log.Error("Try Catch", e);
                throw e;
            }

            return executed;
        }

        /// <summary>
        /// Returns NotFound for an id outside the group or a job with no trigger, and Error if any
        /// Quartz call throws. The cast maps Quartz's TriggerState by numeric value, so
        /// ScheduleState's values must line up with it.
        /// </summary>
        public ScheduleState GetJobScheduleState(Guid JobId)
        {
            ScheduleState jobState = ScheduleState.NotFound;
            try
            {
                if (GetJobNamesFromQuartz().Contains(JobId.ToString()))
                {
                    IJobDetail jobDetail = quartzschedule.GetJobDetail(new JobKey(JobId.ToString(), GroupName)).GetAwaiter().GetResult();
                    ITrigger trigger = quartzschedule.GetTrigger(new TriggerKey(JobId.ToString() + ".Trigger", "Triggers")).GetAwaiter().GetResult();
                    if (trigger == null)
                    {
                        jobState = ScheduleState.NotFound;
                    }
                    else
                    {
                        jobState = (ScheduleState)quartzschedule.GetTriggerState(trigger.Key).GetAwaiter().GetResult();
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Try Catch caught error, ScheduleState.Error will be returned instead of a throw", e);
                jobState = ScheduleState.Error;
            }
            return jobState;
        }

        /// <summary>
        /// Rebuilds the job's settings from its JobDataMap and adds the next and previous fire
        /// times in local time. Each is left unset when Quartz has none, for example the previous
        /// time before the first firing. An id outside the group raises a
        /// FaultException&lt;JobNotFoundException&gt;, which is logged here and again by the outer
        /// catch before it is rethrown.
        /// </summary>
        public FileServicesJobInfo GetJobInfo(Guid JobId)
        {
            try
            {
                if (GetJobNamesFromQuartz().Contains(JobId.ToString()))
                {
                    IJobDetail jobDetail = quartzschedule.GetJobDetail(new JobKey(JobId.ToString(), GroupName)).GetAwaiter().GetResult();
                    ITrigger trigger = quartzschedule.GetTrigger(new TriggerKey(JobId.ToString() + ".Trigger", "Triggers")).GetAwaiter().GetResult();
                    FileServicesJobInfo fileServicesJobInfo = new FileServicesJobInfo();

                    // The casts expect the types ScheduleJob stored. The nullable Start and End
                    // were boxed as plain DateTime, so unboxing them works.
                    fileServicesJobInfo.Start = (DateTime)jobDetail.JobDataMap["Start"];
                    fileServicesJobInfo.End = (DateTime)jobDetail.JobDataMap["End"];
                    fileServicesJobInfo.Interval = (ScheduleInterval)jobDetail.JobDataMap["Interval"];
                    fileServicesJobInfo.RepeatCount = (int)jobDetail.JobDataMap["RepeatCount"];
                    fileServicesJobInfo.Reoccuring = (bool)jobDetail.JobDataMap["Reoccuring"];
                    fileServicesJobInfo.WSEndpointAddress = (string)jobDetail.JobDataMap["WSEndpointAddress"];
                    DateTime? NextFire = trigger.GetNextFireTimeUtc()?.UtcDateTime;
                    if (NextFire.HasValue)
                    {
                        fileServicesJobInfo.NextFire = NextFire.Value.ToLocalTime();
                    }
                    DateTime? PreviousFire = trigger.GetPreviousFireTimeUtc()?.UtcDateTime;
                    if (PreviousFire.HasValue)
                    {
                        fileServicesJobInfo.PreviousFire = PreviousFire.Value.ToLocalTime();
                    }

                    fileServicesJobInfo.EndPointCallBackType =(EndPointCallBackType)jobDetail.JobDataMap["EndPointCallBackType"];
                    return fileServicesJobInfo;
                }
                else
                {
                    string exceptionReason = "Job:" + JobId.ToString() + " does not exist, no info will be returned";
                    FaultException<JobNotFoundException> fault = new FaultException<JobNotFoundException>(
                        new JobNotFoundException(exceptionReason), exceptionReason);
                    log.Error("GetJobInfo Failed", fault);
                    throw fault;
                }
            }
            catch (Exception e)
            {
                log.Error("Try Catch", e);
                throw e;
            }
        }

        /// <summary>
        /// Returns an empty list when the group holds no jobs. A job deleted between the listing
        /// and its lookup makes GetJobInfo throw, which ends the whole call.
        /// </summary>
        public List<FileServicesJobInfo> GetAllJobInfos()
        {
            List<FileServicesJobInfo> fileServicesJobInfoList = new List<FileServicesJobInfo>();

            foreach(string jobId in GetJobNamesFromQuartz())
            {
                fileServicesJobInfoList.Add(GetJobInfo(new Guid(jobId.ToString())));
            }
            return fileServicesJobInfoList;
        }

        /// <summary>
        /// Lists the job names in the "Jobs" group and logs each at debug level. Every caller
        /// queries Quartz again, so each check reflects the store at that moment.
        /// </summary>
        private List<string> GetJobNamesFromQuartz()
        {
            string[] jobNames = quartzschedule.GetJobKeys(Quartz.Impl.Matchers.GroupMatcher<JobKey>.GroupEquals(GroupName)).GetAwaiter().GetResult().Select(k => k.Name).ToArray();
            List<string> jobList = new List<string>();
            log.Debug("Job Names:");
            foreach (string jobName in jobNames)
            {
                jobList.Add(jobName);
                log.Debug(jobName.ToString());
            }
            return jobList;
        }        
    }
}
