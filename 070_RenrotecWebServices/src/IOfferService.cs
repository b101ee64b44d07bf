/*
 * Declares a WCF service contract with two JSON operations, reading the offer provider by GET and
 * redeeming an offer by POST for a given device and session.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;
using Renrotec.Common.Exceptions;
using Renrotec.DAL.DTO.Offers;


namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface IOfferService
    {
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        Task<OfferProviderResponse> GetOfferProvider();

        /// <summary>
        /// Because the body style is Wrapped, deviceId, sessionId and request arrive as named
        /// members of one JSON object. The fault contracts list the exception types this operation
        /// may return as typed faults.
        /// </summary>
        [FaultContract(typeof (RenrotecInvalidCheckException))]
        [FaultContract(typeof (RenrotecBaseException))]
        [FaultContract(typeof (RenrotecInvalidSessionException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof (RenrotecInvalidUserStateException))]
        [FaultContract(typeof (RenrotecInvalidDeviceException))]
        Task<RedeemOfferResponse> RedeemOffer(Guid deviceId, Guid sessionId, RedeemOfferRequest request);
            
    }
}
