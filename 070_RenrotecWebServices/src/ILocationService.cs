/*
 * Declares the WCF contract for table locations: assigning users and teams, seating, moving and
 * clearing tables, attaching devices, raising requests and listing locations. Most members are
 * JSON POST operations with wrapped bodies keyed by parameter name. Most also declare typed
 * faults, such as RenrotecInvalidDeviceException, that clients can catch by type. Clearing is
 * split across ResetLocationSession, LocationClearInitiated and LocationCleared, each with its own
 * fault list. SeatTableEx, UpdateNumberInParty and CloseSessionForDeviceBySessionId lack
 * OperationContract, so WCF leaves them out of the service contract.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;
using Renrotec.Common.Exceptions;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Composite;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.TeamManagement.Response;
using Renrotec.WebServices.Data;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface ILocationService
    {
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        void AssignUsers(Guid deviceId, Guid locationId, List<Guid> users);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        void UnassignUsers(Guid deviceId, Guid locationId, List<Guid> users);

        /// <summary>
        /// Publishing takes full LocationConfigurationData records for many locations at once.
        /// AssignUsers and UnassignUsers instead change one location by user id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool PublishAssignedUsers(Guid deviceId, List<LocationConfigurationData> locationConfigurations);

        /// <summary>
        /// Unlike PublishAssignedUsers, this also takes a userId and returns an
        /// AssignLocationsToTeamResponse from team management rather than a bool.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        AssignLocationsToTeamResponse PublishAssignedTeams(Guid deviceId, Guid userId, List<LocationConfigurationData> locationConfigurations);

        /// <summary>
        /// This member declares four fault types, more than any other here. A client can therefore
        /// tell a bad state, a denied lock, an invalid party and an unknown device apart when
        /// moving a table to toLocationId.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidStateException))]
        [FaultContract(typeof(RenrotecLockRequestDeniedException))]
        [FaultContract(typeof(RenrotecInvalidPartyException))]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool MoveTable(Guid sessionId, Guid deviceId, Guid toLocationId, List<Guid> owners);

        /// <summary>
        /// With no OperationContract, this method is not part of the WCF service contract. Its
        /// WebInvoke and FaultContract attributes have no effect on the endpoint, and it can be
        /// reached only through the interface in process.
        /// </summary>
        [FaultContract(typeof(RenrotecInvalidPartyException))]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Guid SeatTableEx(Guid sessionId, Guid deviceId, Guid locationId, int numberInParty);

        /// <summary>
        /// Name pins the wire operation name to SeatTable, so the URI and the wrapped result key
        /// stay the same if the method is renamed.
        /// </summary>
        [OperationContract(Name = "SeatTable")]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecInvalidPartyException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Guid SeatTable(Guid sessionId, Guid deviceId, Guid locationId, int numberInParty);

        /// <summary>
        /// Like SeatTableEx, this lacks OperationContract, so the service does not expose it even
        /// though it takes the same four values as SeatTable.
        /// </summary>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecInvalidPartyException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Guid UpdateNumberInParty(Guid sessionId, Guid deviceId, Guid locationId, int numberInParty);

        /// <summary>
        /// No fault contracts are declared here, so failures do not reach clients as typed Renrotec
        /// faults.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool UnseatTable(Guid sessionId, Guid deviceId, Guid locationId);

        /// <summary>
        /// This returns a Guid rather than a bool. It is the only member that declares
        /// RenrotecInvalidLocationException.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Guid AttachToLocation(Guid sessionId, Guid deviceId, Guid locationId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool DetachFromLocation(Guid sessionId, Guid deviceId);

        /// <summary>
        /// Unlike DetachFromLocation, this takes no device id or session id, only a location and a
        /// user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool DetachAllDevicesFromLocation(Guid locationId, Guid userId);

        /// <summary>
        /// This and the other request operations declare RenrotecCommunicationException, so clients
        /// can catch that fault by type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecCommunicationException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool AssistanceRequest(Guid sessionId, Guid deviceId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecCommunicationException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool GiftCardPurchaseRequest(Guid sessionId, Guid deviceId);

        /// <summary>
        /// Returning Task&lt;Guid&gt; lets the host run this asynchronously while the wire result
        /// is the Guid. The finalizeWithBalanceDue default applies only to callers compiled against
        /// the interface.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecCommunicationException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Task<Guid> ResetLocationSession(Guid sessionId, Guid deviceId, bool finalizeWithBalanceDue = false);

        /// <summary>
        /// RenrotecUnpaidBalanceException is declared only here, so this is the one clearing step
        /// where clients can catch an unpaid-balance fault by type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecCommunicationException))]
        [FaultContract(typeof(RenrotecUnpaidBalanceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Task<bool> LocationClearInitiated(Guid sessionId, Guid deviceId);

        /// <summary>
        /// This takes only the device id, unlike the other two clearing operations, which also take
        /// a session id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecCommunicationException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Guid LocationCleared(Guid deviceId);

        [OperationContract]
        [FaultContract(typeof (RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Location> GetAreaLocations(Guid deviceId, Guid areaId);
        
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Location> GetLocations(Guid deviceId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        LocationDetails GetLocationDetails(Guid deviceId, Guid locationId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<LocationDetails> GetSeatedLocations(Guid deviceId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<LocationDetails> GetLocationList(Guid deviceId, Guid layoutId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<LocationDetails> GetAreaSeatedLocations(Guid deviceId, Guid areaId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Location> GetUnseatedLocations(Guid deviceId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Location> GetAreaUnseatedLocations(Guid deviceId, Guid areaId);

        /// <summary>
        /// The OrderType alias in the using block binds this parameter to
        /// Renrotec.DAL.DTO.OrderType, so clients send that enum's values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Guid GetUnassignedLocationIdByOrderType(Guid deviceId, OrderType locationDefaultOrderType);

        /// <summary>
        /// With no attributes at all, WCF does not expose this method. Both flag defaults serve
        /// only callers that use the interface directly.
        /// </summary>
        Task<bool> CloseSessionForDeviceBySessionId(Guid deviceId, Guid sessionId, bool clearExistingOrder = true,
            bool finalizeWithBalanceDue = false);

        /// <summary>
        /// This takes the same values and declares the same faults as AssistanceRequest, as a
        /// separate operation that clients call by its own name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecCommunicationException))]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool AssistanceRequestToOrder(Guid sessionId, Guid deviceId);
    }
}
