// Stand-in for the MELVAVEL cloud back office: the timings of a deployment's steps, written to
// the host's log under the deployment's metric id.
using System;
using System.Reflection;
using log4net;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;

namespace MELVAVEL.DAL.Service
{
    public class DeploymentMetricLogger
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Guid _deploymentMetricId;

        public DeploymentMetricLogger(MelvavelContext context, Guid deploymentMetricId)
        {
            _deploymentMetricId = deploymentMetricId;
        }

        public void LogActionDetail(string action, string detail, long elapsedMilliseconds = 0)
        {
            Log.InfoFormat("[{0}] {1}: {2} ({3} ms)", _deploymentMetricId, action, detail, elapsedMilliseconds);
        }
    }
}
