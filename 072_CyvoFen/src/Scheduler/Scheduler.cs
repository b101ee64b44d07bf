/*
 * Exposes the scheduler as a WCF service: each operation logs its arguments and hands off to the
 * one shared ScheduleSingleton. The add and update operations first reject a null address or an
 * empty job Guid with a FaultException<InvalidParamaterException>, so clients receive a typed
 * fault. AddJob schedules a file server (Difs) callback and AddJobWithURI a RESTful one, while
 * UpdateJob keeps whichever type the existing job had.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Scheduler.Exceptions;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace CyvoFen.Scheduler
{
    /// <summary>
    /// Allowed lets the service run whether or not the host turns on ASP.NET compatibility mode.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class Scheduler : IScheduler
    {
        /// <summary>
        /// All service instances share this object, so jobs added through one are visible to every
        /// other.
        /// </summary>
        private readonly ScheduleSingleton _schedule;

        /// <summary>
        /// Throws if the shared scheduler cannot start, so the service cannot be built without a
        /// running scheduler.
        /// </summary>
        public Scheduler()
        {
            _schedule = ScheduleSingleton.Instance();
        }

        /// <summary>
        /// Only null is rejected; an empty string passes and is used as the file server address
        /// when the job fires. The caller's Guid becomes the Quartz job name, so reusing a Guid
        /// that is already scheduled fails in Quartz instead of replacing the job.
        /// </summary>
        public Guid AddJob(DateTime Start, DateTime End, ScheduleInterval Interval, int RepeatCount, bool Reoccuring, string WSEndpointAddress, Guid JobId)
        {
            _schedule.log.DebugFormat("AddJob called Start={0} End={1} Interval={2} RepeatCount={3} Reoccuring={4} WSEndpointAddress={5} JobId={6}",
                Start.ToString(),
                End.ToString(),
                Interval.ToString(),
                RepeatCount.ToString(),
                Reoccuring.ToString(),
                WSEndpointAddress,
                JobId.ToString());
            if (WSEndpointAddress == null)
            {
                string exceptionReason = "WSEndpointAddress cannot be null, the job was not scheduled by the method call";
                FaultException<InvalidParamaterException> fault = new FaultException<InvalidParamaterException>(
                    new InvalidParamaterException(exceptionReason), exceptionReason);
                _schedule.log.Error("Invalid Paramater", fault);
                throw fault;
            }
            else if (JobId.Equals(Guid.Empty))
            {
                string exceptionReason = "JobId cannot be null, the job was not updated by the method call";
                FaultException<InvalidParamaterException> fault = new FaultException<InvalidParamaterException>(
                    new InvalidParamaterException(exceptionReason), exceptionReason);
                _schedule.log.Error("Invalid Paramater", fault);
                throw fault;
            }
            else
            {
                return _schedule.ScheduleJob(Start, End, Interval, RepeatCount, Reoccuring, WSEndpointAddress, JobId, EndPointCallBackType.Difs);
            }
        }

        /// <summary>
        /// Applies the same checks as AddJob. Uri is stored as the address template in which
        /// ExecuteJob replaces {0} with the job id.
        /// </summary>
        public Guid AddJobWithURI(DateTime Start, DateTime End, ScheduleInterval Interval, int RepeatCount, bool Reoccuring, string Uri, Guid JobId)
        {
            _schedule.log.DebugFormat("AddJobWithURI called Start={0} End={1} Interval={2} RepeatCount={3} Reoccuring={4} URI={5} JobId={6}",
                Start.ToString(),
                End.ToString(),
                Interval.ToString(),
                RepeatCount.ToString(),
                Reoccuring.ToString(),
                Uri,
                JobId.ToString());
            if (Uri == null)
            {
                string exceptionReason = "Uri cannot be null, the job was not scheduled by the method call";
                FaultException<InvalidParamaterException> fault = new FaultException<InvalidParamaterException>(
                    new InvalidParamaterException(exceptionReason), exceptionReason);
                _schedule.log.Error("Invalid Paramater", fault);
                throw fault;
            }
            else if (JobId.Equals(Guid.Empty))
            {
                string exceptionReason = "JobId cannot be null, the job was not updated by the method call";
                FaultException<InvalidParamaterException> fault = new FaultException<InvalidParamaterException>(
                    new InvalidParamaterException(exceptionReason), exceptionReason);
                _schedule.log.Error("Invalid Paramater", fault);
                throw fault;
            }
            else
            {
                return _schedule.ScheduleJob(Start, End, Interval, RepeatCount, Reoccuring, Uri, JobId, EndPointCallBackType.Restful);
            }
        }

        /// <summary>
        /// Replaces only the schedule and the address; ScheduleSingleton.UpdateJob carries over the
        /// existing callback type.
        /// </summary>
        public Guid UpdateJob(DateTime Start, DateTime End, ScheduleInterval Interval, int RepeatCount, bool Reoccuring, string WSEndpointAddress, Guid JobId)
        {
            _schedule.log.DebugFormat("UpdateJob called Start={0} End={1} Interval={2} RepeatCount={3} Reoccuring={4} WSEndpointAddress={5} JobId={6}",
                Start.ToString(),
                End.ToString(),
                Interval.ToString(),
                RepeatCount.ToString(),
                Reoccuring.ToString(),
                WSEndpointAddress,
                JobId.ToString());
            if (WSEndpointAddress == null)
            {

                string exceptionReason = "WSEndpointAddress cannot be null, the job was not updated by the method call";
                FaultException<InvalidParamaterException> fault = new FaultException<InvalidParamaterException>(
                    new InvalidParamaterException(exceptionReason), exceptionReason);
                _schedule.log.Error("Invalid Paramater", fault);
                throw fault;
            }
            else if (JobId.Equals(Guid.Empty))
            {
                string exceptionReason = "JobId cannot be null, the job was not updated by the method call";
                FaultException<InvalidParamaterException> fault = new FaultException<InvalidParamaterException>(
                    new InvalidParamaterException(exceptionReason), exceptionReason);
                _schedule.log.Error("Invalid Paramater", fault);
                throw fault;
            }
            else
            {
                return _schedule.UpdateJob(Start, End, Interval, RepeatCount, Reoccuring, WSEndpointAddress, JobId);
            }
        }

        /// <summary>
        /// Throws a JobNotFoundException fault for an unknown Guid instead of returning null.
        /// </summary>
        public FileServicesJobInfo GetJobInfo(Guid JobId)
        {
            _schedule.log.DebugFormat("GetJobInfo called jobId={0}",
                JobId.ToString());
            return _schedule.GetJobInfo(JobId);
        }

        public List<FileServicesJobInfo> GetAllJobInfos()
        {
            _schedule.log.DebugFormat("GetAllJobInfos called");
            return _schedule.GetAllJobInfos();
        }

        /// <summary>
        /// Does not throw on Quartz errors; they come back as ScheduleState.Error.
        /// </summary>
        public ScheduleState GetJobScheduleState(Guid JobId)
        {
            _schedule.log.DebugFormat("GetJobSchedulerState called jobId={0}",
                JobId.ToString());
            return _schedule.GetJobScheduleState(JobId);
        }

        /// <summary>
        /// Returns false, not a fault, when the job does not exist.
        /// </summary>
        public bool CancelJob(Guid jobId)
        {
            _schedule.log.DebugFormat("CancelJob called jobId={0}",
                jobId.ToString());
            return _schedule.CancelJob(jobId);
        }

        public bool PauseJob(Guid jobId)
        {
            _schedule.log.DebugFormat("PauseJob called jobId={0}",
                jobId.ToString());
            return _schedule.PauseJob(jobId);
        }

        public bool ResumeJob(Guid jobId)
        {
            _schedule.log.DebugFormat("ResumeJob called jobId={0}",
                jobId.ToString());
            return _schedule.ResumeJob(jobId);
        }

        /// <summary>
        /// Returns false when no jobs are scheduled, as well as when any cancel fails.
        /// </summary>
        public bool CancelAllJobs()
        {
            _schedule.log.DebugFormat("CancelAllJobs called");
            return _schedule.CancelAllJobs();
        }
    }
}
