/*
 * Declares request-reply operations for the same three commands as IGuestSessionService, under
 * different operation names and with transaction flow disallowed.
 */
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data;

namespace Renrotec.DataService.Bridge.GuestSession
{

    [ServiceContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public interface ISessionServiceWebBridge
    {
        /// <summary>
        /// These calls are not one-way, so the caller blocks until the service replies, and faults
        /// reach it. The operation names differ from IGuestSessionService's, so the two contracts
        /// are not interchangeable on the wire.
        /// </summary>
        [TransactionFlow(TransactionFlowOption.NotAllowed)]
        [OperationContract(Name = "HandleSaveUserSessionSnapshot")]
        void Handle(SaveUserSessionSnapshot cmd);

        [TransactionFlow(TransactionFlowOption.NotAllowed)]
        [OperationContract(Name = "HandleLockCheckRequest")]
        void Handle(LockCheckRequest cmd);

        [TransactionFlow(TransactionFlowOption.NotAllowed)]
        [OperationContract(Name = "HandleUnlockCheckRequest")]
        void Handle(UnlockCheckRequest cmd);
    }
}
