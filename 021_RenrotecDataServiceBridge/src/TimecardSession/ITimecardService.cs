/*
 * Declares a one-way, sessionless contract that accepts labor data commands.
 */
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data.Labor;

namespace Renrotec.DataService.Bridge.TimecardSession
{
    [ServiceContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService", SessionMode = SessionMode.NotAllowed)]
    public interface ITimecardService
    {
        /// <summary>
        /// With IsOneWay set, the caller gets no result or fault back from handling the command.
        /// </summary>
        [OperationContract(IsOneWay = true, Name = "HandleLaborDataCommand")]
        void Handle(LaborDataCommand cmd);
    }

}
