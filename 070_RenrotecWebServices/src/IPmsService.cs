/*
 * Declares a WCF contract for looking up residents, served as JSON over HTTP POST with wrapped
 * bodies; each operation returns a Task, so the service sends its reply only once that task
 * completes.
 */
using Renrotec.DAL.DTO.Payments;
using CyvoFen.OrderEntry.PmsManagement;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.WebServices.Data;
using System.Threading.Tasks;

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface IPmsService
    {

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<Resident> GetResidentByCardSwipe(PaymentCardSwipe cardSwipe);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<Resident> GetResidentByCardNumber(string cardNumber);

        /// <summary>
        /// Returns a list, unlike the other two lookups, so one room number can yield several
        /// residents or none.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<List<Resident>> GetResidentsByRoomNumber(string roomNumber);

    }
}
