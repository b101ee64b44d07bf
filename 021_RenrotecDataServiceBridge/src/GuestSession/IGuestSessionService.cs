/*
 * Declares a one-way, sessionless contract that takes user session snapshots and check lock and
 * unlock requests.
 */
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data;

namespace Renrotec.DataService.Bridge.GuestSession
{
    [ServiceContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService", SessionMode = SessionMode.NotAllowed)]
    public interface IGuestSessionService
    {
        /// <summary>
        /// All three operations share the method name Handle. Each Name gives its overload a
        /// distinct operation on the wire, and the contract needs those names to stay unique.
        /// </summary>
        [OperationContract(IsOneWay = true, Name = "HandleSaveUserSession")]
        void Handle(SaveUserSessionSnapshot cmd);

        [OperationContract(IsOneWay = true, Name = "HandleCheckRequest")]
        void Handle(LockCheckRequest cmd);

        [OperationContract(IsOneWay = true, Name = "HandleUnlockCheckRequest")]
        void Handle(UnlockCheckRequest cmd);
    }
}
