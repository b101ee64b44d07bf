namespace CyvoFen.Scheduler
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using CyvoFen.Scheduler.Exceptions;

    /// <summary>
    /// Interface that defines contract scheduler provides.  Will be available via WCF.  Built
    /// using WCF Method Contract documentation which details webservice contracts using WCF.
    /// http://msdn.microsoft.com/en-us/library/ms733791(v=vs.110).aspx
    /// </summary>
    [ServiceContract]
    public interface IScheduler
    {

        /// <summary>
        /// Will Add a Job to the scheduler.
        /// </summary>
        /// <param name="Start">Start</param>
        /// <param name="End">End</param>
        /// <param name="Interval">Interval</param>
        /// <param name="RepeatCount">RepeatCount</param>
        /// <param name="Reoccuring">Reoccuring</param>
        /// <param name="WSEndpointAddress">WSEndpointAddress</param>
        /// <param name="JobId">JobId</param>
        /// <returns>Returns a Job ID via a GUID</returns>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(InvalidParamaterException))]
        Guid AddJob(DateTime Start, DateTime End, ScheduleInterval Interval, int RepeatCount, bool Reoccuring, string WSEndpointAddress, Guid JobId  );

        /// <summary>
        /// Same parameters as AddJob, except the callback target is passed as Uri instead of
        /// WSEndpointAddress.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(InvalidParamaterException))]
        Guid AddJobWithURI(DateTime Start, DateTime End, ScheduleInterval Interval, int RepeatCount, bool Reoccuring, string Uri, Guid JobId);

        /// <summary>
        /// Takes the same parameters as AddJob; JobId names the existing job to change, and the
        /// Guid returned identifies the job.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(InvalidParamaterException))]
        Guid UpdateJob(DateTime Start, DateTime End, ScheduleInterval Interval, int RepeatCount, bool Reoccuring, string WSEndpointAddress, Guid JobId);
        /// <summary>
        /// Will get the information about a scheduled Job
        /// </summary>
        /// <param name="JobId">JobId</param>
        /// <returns>Returns FileServicesJobInfo if job exists.</returns>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(JobNotFoundException))]
        FileServicesJobInfo GetJobInfo(Guid JobId);

        /// <summary>
        /// Every operation uses WebGet, so over the REST binding the arguments come from the query
        /// string. This includes operations that change state, such as this one.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        bool CancelJob(Guid JobId);

        /// <summary>
        /// Only CancelJob, PauseJob and ResumeJob report their outcome as a bool, and none of the
        /// three declares a fault contract.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        bool PauseJob(Guid jobId);

        /// <summary>
        /// The parameter is jobId here but JobId in most other operations; over the REST binding
        /// these names are the query string keys.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        bool ResumeJob(Guid jobId);

        /// <summary>
        /// Returns a ScheduleState value rather than a fault, so a caller checks the value
        /// returned.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ScheduleState GetJobScheduleState(Guid JobId);

        /// <summary>
        /// Declares JobNotFoundException as a fault even though this operation takes no JobId.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(JobNotFoundException))]
        List<FileServicesJobInfo> GetAllJobInfos();
    }
}
