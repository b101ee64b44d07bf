using System;
using System.ServiceModel;
using log4net;
using Renrotec.Reporting.Application.Interface;

namespace Renrotec.ServiceAgent.RenrotecReporting
{
    /// <summary>
    /// Calls into the reporting service (053 ReportHandlerService) through the client endpoint of
    /// IReportHandlerService in the application configuration.
    /// </summary>
    public static class ClientProxy
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ClientProxy));

        /// <summary>
        /// Tells the reporting service to reopen its database connection, so it reads the data the
        /// cache has just reloaded. A reporting service that cannot be reached is only logged.
        /// </summary>
        public static void RefreshReportingDatabase()
        {
            ChannelFactory<IReportHandlerService> factory = null;
            try
            {
                factory = new ChannelFactory<IReportHandlerService>("*");
                var channel = factory.CreateChannel();
                channel.RefreshRenrotecDatabasePointer();
                ((IClientChannel)channel).Close();
                factory.Close();
            }
            catch (Exception ex)
            {
                Log.Warn("RefreshReportingDatabase failed", ex);
                factory?.Abort();
            }
        }
    }
}
