/*
 * Declares a WCF service contract whose operations are all reachable as HTTP POST endpoints that
 * return JSON, with both request and response wrapped so each call can carry several named
 * parameters. Most operations identify the calling device by a Guid, and several also take a user,
 * session, location or area Guid alongside it. One operation declares typed faults; the rest
 * declare none. Operations returning void still use request-reply, so callers wait for completion.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Management;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.WebServices.Data;
using User = Renrotec.DAL.DTO.Roles.User;

namespace Renrotec.WebServices
{
    /// <summary>
    /// WCF exposes only the members marked with OperationContract below; any implementing class
    /// supplies the behaviour.
    /// </summary>
    [ServiceContract]
    public interface IAdminService
    {
        /// <summary>
        /// Only this operation lists FaultContract types, so clients can receive these three
        /// exception types as typed faults from this call alone.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [FaultContract(typeof(RenrotecInvalidUserException))]
        [FaultContract(typeof(RenrotecInvalidUserStateException))]
        [FaultContract(typeof(RenrotecInvalidServerConfiguration))]
        User AuthenticateUserWithKeyCode(string keycode);

        /// <summary>
        /// With the wrapped body style the Guid travels as a named JSON member, for example
        /// {"deviceId":"..."}, and the list comes back inside a member named after the operation
        /// plus "Result".
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<TimeClockUser> GetTimeClockUsers(Guid deviceId);

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<UserConfigurationData> GetActiveUsers(Guid deviceId);

        /// <summary>
        /// The DateTime result is serialized by the WCF JSON serializer, which writes dates in its
        /// "/Date(milliseconds)/" form, so clients must parse that format.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        DateTime GetActiveUsersTimestamp(Guid deviceId);


        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Job> GetJobs(Guid deviceId);

        /// <summary>
        /// The three lock operations share the same session, device and location Guid triple and
        /// report their outcome as a bool.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool RequestLocationLock(Guid sessionId, Guid deviceId, Guid locationId);

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool ReleaseLocationLock(Guid sessionId, Guid deviceId, Guid locationId);

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool ForceLocationLock(Guid sessionId, Guid deviceId, Guid locationId);
        
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool PrintCurrentDayHouseCashout(Guid deviceId);
        
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool PrintHouseCashoutByBusinessDate(Guid deviceId, DateTime businessDate);

        /// <summary>
        /// Unlike the other print operations, this one takes no device Guid, only the business date
        /// and work shift.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool PrintHouseCashSummaryByBusinessDate(DateTime businessDate, WorkShift workShift);
        
        /// <summary>
        /// Wrapped style is what allows four body parameters here; the bare style accepts only one
        /// body parameter per operation.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool PrintAreaCashoutByBusinessDate(Guid deviceId, Guid areaId, DateTime businessDate, WorkShift workShift);

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool PrintCurrentDayServerCashout(Guid deviceId, Guid userId);
        
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool PrintServerCashoutByBusinessDate(Guid deviceId, Guid userId, DateTime businessDate);

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool PrintCashoutByWorkShift(Guid deviceId, DateTime businessDate, CashoutType coType, WorkShift workShift);

        /// <summary>
        /// IsOneWay is false even though nothing is returned, so the caller blocks until the
        /// service finishes and can receive a fault if it fails.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void ProcessEndOfDay(bool forceClose);

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void ProcessOpenSite();

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void SyncToCloud();

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<UserSession> GetUserSessions(Guid deviceId, Guid userId, bool includeClosed);

        /// <summary>
        /// The integer arrives as a named JSON member, so a request body such as {"waitSeconds":5}
        /// binds 5 to this parameter.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        DateTime Ping(int waitSeconds);

        /// <summary>
        /// This and the next operation take the same device, user and requesting-user Guids and
        /// both return a User, resolved through the alias to the Roles DTO type.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        User EnlistUserInTraining(Guid deviceId, Guid userId, Guid requestedByUserId);

        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        User DismissUserFromTraining(Guid deviceId, Guid userId, Guid requestedByUserId);

    }
}
