using System;
using System.Collections.Concurrent;
using System.Data;
using System.Reflection;
using System.ServiceModel;
using log4net;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data.SqlServer;
using TorveTec.Application.ServerSyncManager.Infrastructure.Common;

namespace TorveTec.DistributedServices.ServiceHost
{
    /// <summary>
    /// Serves this server's sync scopes to a backup: each scope's provider is kept from
    /// BeginSession to EndSession.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class SqlSyncService : ISqlSyncService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static and shared by every call, holding at most one open provider per scope name.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SqlSyncProvider> Sessions = new ConcurrentDictionary<string, SqlSyncProvider>();

        public void Initialize(string scopeName, string hostName)
        {
            Log.InfoFormat("Sync of scope {0} requested by {1}", scopeName, hostName);
            // Only resolves the scope's connection; nothing is kept for later calls.
            Service.SyncProcessor.DatabaseSync.GetConnectionForScope(scopeName);
        }

        public void BeginSession(string scopeName, SyncProviderPosition position)
        {
            var provider = Service.SyncProcessor.DatabaseSync.GetSqlSyncProvider(scopeName);
            provider.BeginSession(position);
            // Stored only after BeginSession succeeds. This replaces any provider already held for
            // the same scope.
            Sessions[scopeName] = provider;
        }

        public DataSet GetChanges(string scopeName)
        {
            return Session(scopeName).GetChanges();
        }

        public SyncSessionStatistics ApplyChanges(string scopeName, DataSet changes)
        {
            var statistics = new SyncSessionStatistics();
            // The statistics gathered here are returned for the caller to add to its own.
            Session(scopeName).ApplyChanges(changes, statistics);
            return statistics;
        }

        public void EndSession(string scopeName)
        {
            SqlSyncProvider provider;
            // Ending a scope with no open session does nothing.
            if (Sessions.TryRemove(scopeName, out provider))
            {
                provider.EndSession();
            }
        }

        private static SqlSyncProvider Session(string scopeName)
        {
            SqlSyncProvider provider;
            if (!Sessions.TryGetValue(scopeName, out provider))
            {
                // GetChanges and ApplyChanges throw outside a BeginSession/EndSession pair.
                throw new InvalidOperationException("No sync session for scope " + scopeName);
            }
            return provider;
        }
    }
}
