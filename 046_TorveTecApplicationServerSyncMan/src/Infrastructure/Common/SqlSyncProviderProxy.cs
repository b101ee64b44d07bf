using System;
using System.Data;
using System.Reflection;
using System.ServiceModel;
using log4net;
using Microsoft.Synchronization;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.Common
{
    /// <summary>
    /// Stands for the primary's provider of a scope in a local sync: every call goes to the
    /// primary's SqlSyncService.
    /// </summary>
    public class SqlSyncProviderProxy : KnowledgeSyncProvider
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string _scopeName;
        private readonly string _hostName;
        private readonly Uri _serviceUri;
        private ISqlSyncService _service;

        public SqlSyncProviderProxy(string scopeName, string hostName, Uri serviceUri)
        {
            _scopeName = scopeName;
            _hostName = hostName;
            _serviceUri = serviceUri;
        }

        /// <summary>
        /// Must run before any session call, since _service stays null until here.
        /// </summary>
        public void Initialize()
        {
            Log.DebugFormat("Connecting to {0} for scope {1}", _serviceUri, _scopeName);
            // Sizes and quotas are raised to int.MaxValue so a whole change DataSet fits in one
            // message. The 10-minute timeouts cover long batches.
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                SendTimeout = TimeSpan.FromMinutes(10),
                ReceiveTimeout = TimeSpan.FromMinutes(10)
            };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            _service = ChannelFactory<ISqlSyncService>.CreateChannel(binding, new EndpointAddress(_serviceUri));
            // Lets the primary resolve the scope and log which host asked.
            _service.Initialize(_scopeName, _hostName);
        }

        public override void BeginSession(SyncProviderPosition position)
        {
            _service.BeginSession(_scopeName, position);
        }

        public override DataSet GetChanges()
        {
            return _service.GetChanges(_scopeName);
        }

        public override void ApplyChanges(DataSet changes, SyncSessionStatistics sessionStatistics)
        {
            // The primary's counts are added into the caller's statistics, so its totals include
            // changes applied remotely.
            var remoteStatistics = _service.ApplyChanges(_scopeName, changes);
            sessionStatistics.ChangesApplied += remoteStatistics.ChangesApplied;
            sessionStatistics.ChangesFailed += remoteStatistics.ChangesFailed;
        }

        public override void EndSession()
        {
            _service.EndSession(_scopeName);
        }
    }
}
