using System.Reflection;
using log4net;

namespace Renrotec.Reporting.DistributedServices.ServiceHost
{
    public partial class Service
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private System.ServiceModel.ServiceHost _reportHandlerServiceHost;
        private System.ServiceModel.ServiceHost _healthServiceHost;

        public void Start()
        {
            _reportHandlerServiceHost = new System.ServiceModel.ServiceHost(typeof(ReportHandlerService));
            _reportHandlerServiceHost.Open();
            _healthServiceHost = new System.ServiceModel.ServiceHost(typeof(HealthService));
            _healthServiceHost.Open();
            Log.Info("Renrotec.Reporting services started.");
        }

        public void Stop()
        {
            _healthServiceHost?.Close();
            _reportHandlerServiceHost?.Close();
            Log.Info("Renrotec.Reporting services stopped.");
        }
    }
}
