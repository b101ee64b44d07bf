using System.Threading.Tasks;
using Quartz;

namespace CyvoFen.Scheduler
{
    /// <summary>
    /// The Quartz job of every scheduled job: calls back the job's endpoint through the ScheduleSingleton.
    /// </summary>
    public class FileServicesJobExecutor : IJob
    {
        private const string WSEndpointConfigurationName = "BasicHttpBinding_IFileServerService";

        public Task Execute(IJobExecutionContext context)
        {
            JobDataMap dataMap = context.JobDetail.JobDataMap;
            ScheduleSingleton.Instance().ExecuteJob(context.JobDetail.Key.Name,
                WSEndpointConfigurationName,
                (string)dataMap["WSEndpointAddress"],
                (EndPointCallBackType)dataMap["EndPointCallBackType"]);
            return Task.CompletedTask;
        }
    }
}
