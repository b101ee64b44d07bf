/*
 * Declares the WCF contract for party and table operations on a session. Each operation is a POST
 * endpoint that returns XML with a wrapped body, so the parameter names become the request's
 * element names and must stay in step with clients. Most calls identify the party by the session
 * id plus the calling device id.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.Common.Exceptions;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Table;

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface ITableService
    {
        /// <summary>
        /// Only the first three operations declare RenrotecDeviceNotAttachedException as a fault,
        /// so only they let clients catch it as a typed fault; exceptions from the others reach
        /// clients as untyped faults.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        PartyInfo GetPartyInfo(Guid sessionId, Guid deviceId);

        /// <summary>
        /// The state is a plain Int32 rather than an enum, so the contract itself does not limit
        /// its range.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        void SetPartyState(Guid sessionId, Guid deviceId, Int32 state);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        void SetActiveDestinationType(Guid sessionId, Guid deviceId, Int32 type);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool AgeVerified(Guid sessionId, Guid deviceId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool AgeVerifiedWithAge(Guid sessionId, Guid deviceId, int age);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool RequestAgeVerification(Guid sessionId, Guid deviceId, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void NotifyTableManagementSystem(Guid sessionId, Guid deviceId, TableManagementSystemMessage message);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        PartyInfo GetPartyInfoForCustomerDisplay(Guid deviceId);

    }
}
