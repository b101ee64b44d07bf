using System.Data;
using System.ServiceModel;
using Microsoft.Synchronization;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.Common
{
    /// <summary>
    /// The primary's side of a database sync: the provider of one scope, reached over WCF.
    /// </summary>
    [ServiceContract]
    public interface ISqlSyncService
    {
        /// <summary>
        /// Fails when the primary has no such scope.
        /// </summary>
        [OperationContract]
        void Initialize(string scopeName, string hostName);

        [OperationContract]
        void BeginSession(string scopeName, SyncProviderPosition position);

        [OperationContract]
        DataSet GetChanges(string scopeName);

        [OperationContract]
        SyncSessionStatistics ApplyChanges(string scopeName, DataSet changes);

        [OperationContract]
        void EndSession(string scopeName);
    }
}
