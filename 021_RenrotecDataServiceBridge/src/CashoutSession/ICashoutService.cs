/*
 * Declares a one-way, sessionless contract that accepts cashout data commands.
 */
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data.Cashout;

namespace Renrotec.DataService.Bridge.CashoutSession
{
    [ServiceContract(Namespace="http://www.vendor.example/2014/07/Renrotec.DataService", SessionMode=SessionMode.NotAllowed)]
    public interface ICashoutService
    {
        /// <summary>
        /// Because the call is one-way, callers get no reply and never see faults raised while
        /// handling the command.
        /// </summary>
        [OperationContract(IsOneWay=true, Name="HandlePaidoutDataCommand")]
        void Handle(CashoutDataCommand cmd);
    }

}
