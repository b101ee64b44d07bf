using System;
using System.Reflection;
using System.ServiceModel;
using Renrotec.Common.WCF;
using log4net;

namespace Renrotec.WebServices.WCF
{
    /// <summary>
    /// Hosts TService on the private queue whose name the queue-name function gives (under
    /// Renrotec.DataService.Bridge, as the data service agent sends to it); when a dead letter
    /// queue name function is given, undeliverable messages go to that queue.
    /// </summary>
    public class MsmqServiceHost<TContract, TService> : ServiceHost, IMsmqServiceHost
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public MsmqServiceHost(Func<string> queueName, Func<string> deadLetterQueueName)
            : base(typeof(TService))
        {
            var address = QueueUri(queueName());

            var binding = deadLetterQueueName != null
                ? BindingFactory.CreateNetMsmqBinding(new Uri(QueueUri(deadLetterQueueName())))
                : BindingFactory.CreateNetMsmqBinding();

            AddServiceEndpoint(typeof(TContract), binding, address);

            Log.DebugFormat("MSMQ host for {0} on {1}", typeof(TService).Name, address);
        }

        private static string QueueUri(string queueName)
        {
            return string.Format("net.msmq://localhost/private/Renrotec.DataService.Bridge/{0}", queueName);
        }
    }
}
