/*
 * Declares a request-reply web contract for saving audit log session snapshots, and a plain
 * interface whose Handle reports the outcome as a bool.
 */
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data;

namespace Renrotec.DataService.Bridge.AuditLogSession
{
    [ServiceContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public interface IAuditLogServiceWebBridge
    {
        /// <summary>
        /// Transactions are not flowed, and because the operation is not one-way, the caller waits
        /// for the reply and sees service faults.
        /// </summary>
        [TransactionFlow(TransactionFlowOption.NotAllowed)]
        [OperationContract(Name = "HandleSaveAuditLogSessionSnapshot")]
        void Handle(SaveAuditLogSessionSnapshot cmd);
    }

    public interface IAuditLogSessionService
    {
        bool Handle(SaveAuditLogSessionSnapshot cmd);
    }

}
