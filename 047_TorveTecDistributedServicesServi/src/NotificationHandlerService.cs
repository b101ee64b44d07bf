/*
 * Receives notifications over a per-call WCF endpoint and hands each one to a
 * NotificationProcessor for the configured site. The site GUID is loaded and checked once in the
 * static constructor. Any processing exception is logged and rethrown to the client as a
 * FaultException carrying only its message.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using TorveTec.Application.ConfigurationChangeManager;
using TorveTec.Application.ConfigurationChangeManager.Data;
using TorveTec.Infrastructure.Storage;
using log4net;

namespace TorveTec.DistributedServices.ServiceHost
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, Namespace = "http://www.vendor.example/2011/12/TorveTec")]
    public class NotificationHandlerService : INotificationHandlerService
    {
	    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly Guid siteId;

        private static Guid SiteId
        {
            get { return siteId; }
        }

        static NotificationHandlerService()
        {
            siteId = AppSettings.SiteId ;
            // An empty GUID aborts type initialization, so every later use of the service fails.
            if (siteId == Guid.Empty) throw new ArgumentNullException("SiteId in Application Configuration File");
        }

        public void Save(Notification data)
        {
			// Runs before the try block, so an exception raised here is neither logged nor
			// converted into a FaultException.
			Log.DebugFormat("Save Parameters: NotificationId = {0}, Payloads = {1}, CreatedOn = {2} ",
				data.NotificationId, data.PayloadInfos.Count, data.CreateDate);

            try
            {
                NotificationProcessor processor = new NotificationProcessor(SiteId);
                processor.Save(data);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new FaultException<string>(ex.Message);
            }
        }
    }
}
