using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Linq;
using Renrotec.AdminManagement;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.WCF;
using Renrotec.CouponManagement;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DailyManagement;
using Renrotec.MemberManagement;
using Renrotec.MoneyManagement;
using Renrotec.OfferManagement;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement;
using Renrotec.SessionManagement;
using Renrotec.TableManagement;
using Renrotec.TeamManagement;
using Renrotec.TransactionManagement;
using Renrotec.WebServices.WCF;
using log4net;
using CyvoFen.OrderEntry.ScannerManagement;
using StackExchange.Redis;
using Renrotec.ConfigurationManagement;
using CyvoFen.OrderEntry.ScaleManagement;
using Renrotec.Common;
using Renrotec.Common.Utils;
using NodaTime;
using Renrotec.AlertManagement;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Gives access to the device and user of the current request and validates that the user may act on sessions, locations and trainable objects.
    /// </summary>
    internal static class OrderEntryInstanceContext
    {
        private const string NSOE_DEVICEID_HEADER = "X-NSOE-DeviceId";
        private const string NSOE_USERID_HEADER = "X-NSOE-UserId";
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Indicates whether the user given in the current context (headers) is a training user.
        /// </summary>
        public static bool UserIsEnlistedInTraining
        {
            get
            {
                // The cache manager is resolved on every read. The user id comes from the headers
                // or, if they are missing, from the request message.
                return UnityDependencyResolver.Resolve<ICacheManager>(UnityDependencyResolver.Container).IsTrainingUser(
                    OrderEntryInstanceContext.UserId);
            }
        }
        #region Validate User Can Act On Thing



        /// <summary>
        /// This validates that the current context (headers) indicate a valid user that has pretense to act on the provided
        ///     session object.  Throws an exception if these are not true.
        ///  
        /// </summary>
        /// <param name="sessionId">The sessionId for which the operation seeks to perform work on.</param>
        public static void ValidateUserCanActOnSession(Guid sessionId)
        {
            // If the session lookup yields null, the overload below rejects it as an invalid
            // session.
            ValidateUserCanActOnSession(UnityDependencyResolver.Resolve<ISessionManager>(UnityDependencyResolver.Container).GetUserSession(sessionId));
        }

        /// <summary>
        /// This validates that the current context (headers) indicate a valid user that has pretense to act on the provided
        ///     session object.  Throws an exception if these are not true.
        ///  
        /// </summary>
        /// <param name="session">The session for which the operation seeks to perform work on.</param>
        public static void ValidateUserCanActOnSession(UserSession session)
        {
            // A missing session is reported as an invalid session before any permission check
            // runs.
            if (session == null)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidSessionException
                (CommonResource.session_invalid_session));

            // The permission decision uses the user id from the current request.
            AdminManager.ValidateUserCanActOnObject(UserId, session);
        }

        /// <summary>
        /// This validates that the current context (headers) indicate a valid user that has pretense to act on the provided
        ///     location object.  Throws an exception if these are not true.
        /// </summary>
        /// <param name="locationId">The locationId for which the operation seeks to perform work on.</param>
        public static void ValidateUserCanActOnLocation(Guid locationId)
        {
            // Only cached locations are searched. An unknown id gives null, which the overload
            // below rejects as an invalid location.
            ValidateUserCanActOnLocation(UnityDependencyResolver.Resolve<ICacheManager>(UnityDependencyResolver.Container).Locations.FirstOrDefault(l => l.LocationId == locationId));
        }

        /// <summary>
        /// This validates that the current context (headers) indicate a valid user that has pretense to act on the provided
        ///     location object.  Throws an exception if these are not true.
        /// </summary>
        /// <param name="location">The location for which the operation seeks to perform work on.</param>
        public static void ValidateUserCanActOnLocation(Location location)
        {
            if (location == null)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidLocationException(CommonResource.tablemanagement_invalid_location));

            AdminManager.ValidateUserCanActOnObject(UserId, location);
        }

        /// <summary>
        /// This validates that the current context (headers) indicate a valid user that has pretense to act on the provided
        ///     ITrainable object.  Throws an exception if these are not true.
        /// </summary>
        /// <param name="trainableObject">The trainable object for which the operation seeks to perform work on - Usually a table or location.</param>
        public static void ValidateUserCanActOnITrainable(ITraining trainableObject)
        {
            // The object is passed on as is, with no null check here.
            AdminManager.ValidateUserCanActOnObject(UserId, trainableObject);
        }
        #endregion


        /// <summary>
        /// This is a property to access the current executing contexts' header for the UserId value from the HTTP headers requesting credentials of the requesting device.
        /// </summary>
        public static Guid UserId
        {
            get
            {
                // Guid.Empty when the value is absent or not a GUID.
                return GetHeaderGuid(NSOE_USERID_HEADER);
            }
        }

        /// <summary>
        /// This is a property to access the current executing contexts' header for the DeviceId value from the HTTP headers requesting credentials of the requesting device.
        /// </summary>
        public static Guid DeviceId
        {
            get
            {
                return GetHeaderGuid(NSOE_DEVICEID_HEADER);
            }
        }

        /// <summary>
        /// Indicates whether the current HTTP request carries both the device and the user header.
        /// </summary>
        static bool HasValidHeaders => WebOperationContext.Current?.IncomingRequest?.Headers?.AllKeys?.Contains(NSOE_DEVICEID_HEADER) == true
                    && WebOperationContext.Current?.IncomingRequest?.Headers?.AllKeys?.Contains(NSOE_USERID_HEADER) == true;
        

        /// <summary>
        /// Reads a GUID from the named HTTP header, or from the matching element of the request message when the headers are missing.
        /// </summary>
        /// <returns>Returns the GUID of the header in the requesting context.</returns>
        static Guid GetHeaderGuid(string headerName)
        {
            // Stays Guid.Empty when nothing can be parsed. TryParse also sets it to Guid.Empty on
            // failure.
            var headerGuid = new Guid();
            if (HasValidHeaders)
                Guid.TryParse(WebOperationContext.Current?.IncomingRequest?.Headers[headerName], out headerGuid);
            else
                try
                {
                    // Appending "" turns a null message or context into an empty string, so
                    // parsing is skipped instead of throwing.
                    if (OperationContext.Current?.RequestContext?.RequestMessage + "" != "")
                    {
                        var message = XElement.Parse(OperationContext.Current?.RequestContext?.RequestMessage + "");
                        // The element name is the last dash-separated part of the header name,
                        // lowercased. For example, "X-NSOE-UserId" gives "userid". Only direct
                        // children of the root are compared, case-insensitively.
                        var paramName = headerName?.Split('-')?.Last()?.ToLower();
                        var element = message?.Elements()?.FirstOrDefault(e => e.Name.LocalName.ToLower() == paramName);
                        if (element != null) Guid.TryParse(element.Value, out headerGuid);
                    }
                }
                catch (Exception ex)
                {
                    // A body that is not XML is only logged at debug level, and the caller gets
                    // Guid.Empty.
                    Log.Debug($"unable to parse OperationContext.Current.RequestContext.RequestMessage.", ex);
                }
            return headerGuid;
        }

        /// <summary>
        /// Resolved from the container on each access rather than held in a field.
        /// </summary>
        private static IAdminManager AdminManager { get { return UnityDependencyResolver.Resolve<IAdminManager>(UnityDependencyResolver.Container); } }
    }
}
