/*
 * Declares a one-way, sessionless contract that accepts paidout data commands.
 */
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data.Paidout;

namespace Renrotec.DataService.Bridge.PaidoutSession
{
    [ServiceContract(Namespace="http://www.vendor.example/2011/12/Renrotec.DataService", SessionMode=SessionMode.NotAllowed)]
    public interface IPaidoutService
    {
        /// <summary>
        /// Being one-way, the call returns without a reply, so handling errors do not reach the
        /// sender.
        /// </summary>
        [OperationContract(IsOneWay=true, Name="HandlePaidoutDataCommand")]
        void Handle(PaidoutDataCommand cmd);
    }

}
