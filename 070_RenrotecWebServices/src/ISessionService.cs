using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Management;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.Sessions;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.SearchResults;
using Customer = Renrotec.DAL.DTO.Customer.Customer;
using Cashout = Renrotec.DAL.DTO.MoneyManagement.Cashout;
using UserSession = Renrotec.Common.Session.UserSession;

namespace Renrotec.WebServices
{
    /// <summary>
    /// WCF contract for guest sessions, closed checks and session ownership. Every operation is a
    /// wrapped POST that answers in XML, so each parameter name becomes an element name in the
    /// request body and renaming one breaks existing clients.
    /// </summary>
    [ServiceContract]
    public interface ISessionService
    {
        /// <summary>
        /// This method returns session id to the android local db
        /// </summary>
        /// <param name="deviceId">sending device id</param>
        /// <returns>session id for renrotec agent</returns>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Guid CreateSession_Online(Guid deviceId, Guid webSessionId);

        /// <summary>
        /// Only RenrotecInvalidSessionException is declared as a fault here, so clients can catch
        /// that one type as a typed fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecInvalidSessionException))]
        bool CloseSession_Online(Guid renrotecSessionId);

        /// <summary>
        /// Associates loyalty customer to session
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool AssociateCustomerWithSession(Guid sessionId, Guid deviceId, Guid customerId, Guid userId);

        /// <summary>
        /// Keep this overload while clients that call it remain. Removing it or changing its
        /// signature breaks those clients.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [Obsolete("Client version 3.2.2 requires this method")]
        bool AssociateCustomerObjectWithSession(Guid sessionId, Guid deviceId, Customer customer, Guid userId);

        /// <summary>
        /// This was for 3.2.3, but it's not used any more. use AssociateCustomerWithSessionAndCheckIn
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="checkId"></param>
        /// <param name="deviceId"></param>
        /// <param name="customer"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        [OperationContract(Name = "AssociateCustomerObjectWithSession2")]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [Obsolete("Client version 3.2.2 requires this method")]
        bool AssociateCustomerObjectWithSession(Guid sessionId, Guid? checkId, Guid deviceId, Customer customer, Guid userId);

        /// <summary>
        /// Associates customer object to session and returns the self-serv customer if the self-serv checked in automatically
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="checkId"></param>
        /// <param name="deviceId"></param>
        /// <param name="customer"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer AssociateCustomerWithSessionAndCheckIn(Guid sessionId, Guid? checkId, Guid deviceId, Customer customer, Guid userId);

        /// <summary>
        /// Disassociates loyalty customer from the session
        /// </summary>
        /// <param name="customerId">customer PK</param>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool DisassociateCustomerFromSession(Guid sessionId, Guid customerId);

        /// <summary>
        /// Same parameters as AssociateCustomerWithSessionAndCheckIn but a distinct operation name,
        /// so both stay callable. Changing either one does not change the other.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer AssociateCustomerWithSessionCheckAndCheckIn(Guid sessionId, Guid? checkId, Guid deviceId, Customer customer, Guid userId);

        /// <summary>
        /// Returns nothing, so a one-way failure is only visible to the client as a fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void DisassociateCustomerFromSessionCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid customerId);

        /// <summary>
        /// Associates loyalty customer to session
        /// </summary>
        /// <param name="sessionId">renrotec session id</param>
        /// <param name="deviceId">calling device id</param>
        /// <param name="customerId">customer PK</param>
        /// <returns>true if success, false else</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecInvalidSiteException))]
        bool AssociateCustomerWithSession_Online(Guid sessionId, Guid deviceId, Guid customerId);

        /// <summary>
        /// Disassociates loyalty customer from the session
        /// </summary>
        /// <param name="sessionId">renrotec session id</param>
        /// <param name="customerId">customer PK</param>
        /// <returns>true if success, false else</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecInvalidSiteException))]
        bool DisassociateCustomerFromSession_Online(Guid sessionId, Guid customerId);

        /// <summary>
        /// Sets session's associated owners.
        /// </summary>
        /// <remarks>
        /// This method calls either SetSessionOwner or SetSessionOwners.
        /// If the "users" contain a single user, SetSessionOwner is called.
        /// If the "users" count is more then one, SetSessionOwners is called.
        /// </remarks>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool SetSessionOwners(Guid sessionId, Guid deviceId, IList<Guid> users);

        /// <summary>
        /// Updates the session owners. This method removes the existing ownerships and associates the given user id list with the session.
        /// Note that you should always call this method to undo the changes done by SetSessionOwner or
        /// SetSessionOwners method otherwise additional user ownership will remain.
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="deviceId">calling device id</param>
        /// <param name="users">user id list</param>
        /// <returns>true for success, false for error</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool UpdateSessionOwners(Guid sessionId, Guid deviceId, IList<Guid> users);

        /// <summary>
        /// Batch change ownership of multiple user sessions
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool UpdateSessionOwnersForMultipleSessions(Guid deviceId, Guid userId, IList<Guid> sessionIds);

        /// <summary>
        /// Batch change ownership of sessions associated with multiple checks
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool UpdateSessionOwnersForMultipleChecks(Guid deviceId, Guid userId, IList<Guid> checkIds);

        /// <summary>
        /// Get active sessions having the given sessionstate and ordertype
        /// when devices are waiting after a failed open business date operation.
        /// </summary>
        /// <param name="sessionState"></param>
        /// <param name="orderType"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<UserSession> GetCurrentUserSessionByStateAndOrderType(UserSessionState sessionState, OrderType? orderType);

        /// <summary>
        /// GetUserSessionsForBusinessDate and GetUserSessions take the same argument but are
        /// separate operations. Clients bind to the name, so neither can be merged into the other
        /// without breaking callers.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<UserSession> GetUserSessionsForBusinessDate(DateTime businessDate);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<UserSession> GetUserSessions(DateTime businessDate);

        /// <summary>
        /// The handling options are sent as a list in the request body. An empty list is still a
        /// valid request.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<UserSessionInfo> GetOnlineOrderSessionInfoList(DateTime businessDate, List<UserSessionHandling> handlingOptions);

        /// <summary>
        /// Looks up a single session by id, unlike the list operations around it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        UserSession GetPreOrderSessionById(Guid sessionId);

        /// <summary>
        /// The filter Guid is passed separately from cashoutType and is always required by the
        /// signature.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Cashout GetCashoutByDate(DateTime businessDate, CashoutType cashoutType, Guid cashoutTypeFilter, WorkShift workShift);

        /// <summary>
        /// Returns a bool rather than raising a declared fault, so callers must check the result.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool SetSessionHandling(Guid sessionId, Guid deviceId, UserSessionHandling sessionHandling);

        /// <summary>
        /// Returns sessions as an XML string nested inside the XML response, so the client has to
        /// parse it a second time.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        string GetUserSessionsXml(DateTime businessDate);

        /// <summary>
        /// The destination connection string comes from the caller in the request body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        string ProcessXml(DateTime businessDate, string destinationDBConnectionString);

        /// <summary>
        /// The wire name is GetClosedCheckByCheckNumber, not the method name. Clients call the wire
        /// name, so renaming the method is safe but changing Name is not.
        /// </summary>
        [OperationContract(Name = "GetClosedCheckByCheckNumber")]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        Check GetClosedCheck(Guid sessionId, Guid deviceId, int checkNumber);

        /// <summary>
        /// The check lookup operations declare the same two fault types, invalid check and device
        /// not attached.
        /// </summary>
        [OperationContract(Name = "GetClosedChecksForBusinessDate")]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        IList<Check> GetClosedChecksForBusinessDate(Guid sessionId, Guid deviceId, DateTime businessDate);

        /// <summary>
        /// This overload and the one below share a method name. The explicit Name values keep their
        /// wire names distinct, which WCF requires for overloads.
        /// </summary>
        [OperationContract(Name = "RequestReprintedClosedCheckReceipt")]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        bool RequestReprintedClosedCheckReceipt(Guid sessionId, Guid deviceId, int checkNumber, Guid languageId);

        /// <summary>
        /// Adds locationId before checkNumber. Because the body is wrapped, arguments are matched
        /// by element name, not by position.
        /// </summary>
        [OperationContract(Name = "RequestReprintedClosedCheckReceipt2")]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        bool RequestReprintedClosedCheckReceipt(Guid sessionId, Guid deviceId, Guid locationId, int checkNumber, Guid languageId);

        /// <summary>
        /// The wire name is LoadClosedCheckByCheckNumber. It takes the same inputs as
        /// GetClosedCheck but is a separate operation.
        /// </summary>
        [OperationContract(Name = "LoadClosedCheckByCheckNumber")]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        Check LoadClosedCheck(Guid sessionId, Guid deviceId, int checkNumber);

        /// <summary>
        /// Asynchronous operation. WCF exposes a Task&lt;Guid&gt; result as a plain Guid response,
        /// so the wire contract stays synchronous for clients.
        /// </summary>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecCommunicationException))]
        Task<Guid> ReopenUserSession(Guid deviceId, Guid sessionId, Guid userId);

        /// <summary>
        /// Reopening one check number returns a list of checks, not a single check.
        /// </summary>
        [OperationContract(Name = "ReopenCheck")]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        IList<Check> ReopenCheck(Guid sessionId, Guid deviceId, int checkNumber);

        /// <summary>
        /// Asynchronous. The response carries a plain bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecInvalidSessionException))]
        Task<bool> FinalizeActiveSession(Guid sessionId, Guid deviceId, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<CheckResult> SearchChecks(Guid deviceId, CheckSearchCriteria searchCriteria);

        /// <summary>
        /// Returns nothing. The team is identified by its number, not by a Guid.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void SetSessionsTeam(Guid deviceId, Guid userId, IEnumerable<Guid> sessionIds, int teamNumber);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<CheckPayment> GetTippableCheckPayments(Guid deviceId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<User> GetUsersWithActiveSessions();

        /// <summary>
        /// The optional amounts default to 0, so callers that omit them send zero amounts. The
        /// element names must still match if the client supplies them.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool PublishMessageForCustomerDisplay(Guid deviceId, string eventName, decimal paymentAmount = 0, decimal tipAmount = 0);
    }
}
