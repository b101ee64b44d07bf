using System;
using System.Linq;
using System.ServiceModel;
using System.Reflection;
using Audit.WCF;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.CouponManagement;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Table;
using Renrotec.MoneyManagement;
using Renrotec.OrderManagement;
using Renrotec.PaymentManagement;
using Renrotec.ScheduleManagement;
using Renrotec.TableManagement;
using Renrotec.WebServices.ViewModelFormatter;
using Renrotec.WebServices.WCF;

using log4net;

using Renrotec.WebServices.Performance;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Table Service Layer Manager
    /// </summary>
    [PerformanceCounters("Renrotec.WebServices.TableService", "RENROTEC Table web service API")]
    [LogUnhandledExceptions]
    [SaveOperationContextInSynchronizationContext]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TableService : ITableService
    {
        #region Instance Variables

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        readonly ITableManager _tableManager;        
        readonly ICacheManager _cacheManager;

        #endregion

        #region Constructors

        public TableService(ITableManager tableManager, ICacheManager cacheManager)
        {
            _tableManager = tableManager;
            _cacheManager = cacheManager;
        }

        #endregion

        #region Public Interface Methods

        public PartyInfo GetPartyInfo(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("GetPartyInfo called:  DeviceID = {0}, Timestamp = {1}", deviceId, DateTime.Now.ToLongTimeString());

            UserSession userSession = null;
	            
            // An empty session id means the caller has no session handle, so the session is found
            // through the device instead.
            if (sessionId == Guid.Empty)
                userSession = RenrotecServices.SessionMgr.GetUserSessionByDeviceId(deviceId);
            else
                userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
	      
            return CreatePartyInfo(userSession);
        }

        public PartyInfo GetPartyInfoForCustomerDisplay(Guid deviceId)
        {
            Log.DebugFormat("GetPartyInfoForCustomerDisplay called:  DeviceID = {0}, Timestamp = {1}", deviceId, DateTime.Now.ToLongTimeString());

            UserSession userSession = null;
            // The device id passed in belongs to a customer display. It is mapped to its display
            // record and then to the device paired with that display, and that paired device's
            // session is used. If either lookup finds nothing, an empty PartyInfo is returned. If
            // there are duplicates, the first match wins.
            CustomerDisplays customerDisplay = _cacheManager.CALSAVOJson.CacheData.CustomerDisplays
                .FirstOrDefault(cd => cd.DeviceId == deviceId);
            if (customerDisplay != null)
            {
                Devices device = _cacheManager.CALSAVOJson.CacheData.Devices.FirstOrDefault(d => d.CustomerDisplayId == customerDisplay.CustomerDisplayId);
                if (device != null)
                {
                    userSession = RenrotecServices.SessionMgr.GetUserSessionByDeviceId(device.DeviceId);
                }
            }

            return CreatePartyInfo(userSession);
        }

        /// <summary>
        /// Returns an empty PartyInfo rather than null when there is no session or its id is empty,
        /// so callers never receive null.
        /// </summary>
        private PartyInfo CreatePartyInfo(UserSession us)
        {
            var partyInfoFormatter = new PartyInfoFormatter(_cacheManager);
            if (us != null && !ObjUtils.IsEmpty(us.SessionId))
            {
                PartyInfo partyInfo = partyInfoFormatter.CreatePartyInfoFromUserSession(us);
                return partyInfo;
            }
            return new PartyInfo();            
        }

        /// <summary>
        /// Unlike GetPartyInfo, an empty session id has no device fallback here; it faults. The
        /// device id is used only in the fault message.
        /// </summary>
        public void SetPartyState(Guid sessionId, Guid deviceId, int state)
        {
            UserSession userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            if (userSession == null || ObjUtils.IsEmpty(userSession.SessionId))
            {
                throw new FaultException<RenrotecDeviceNotAttachedException>(
                    new RenrotecDeviceNotAttachedException(
                        string.Format(CommonResource.session_invalid_device_location, deviceId)),
                    CommonResource.faultreason_InvalidSession);
            }

            // The state is stored as given, with no range check.
            userSession.PartyState = state;
        }

        /// <summary>
        /// Update the active destination type in Table Management.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="type"></param>
        public void SetActiveDestinationType (Guid sessionId, Guid deviceId, int type)
        {
            try
            {
                _tableManager.SetActiveDestinationType(sessionId, deviceId, type);
            }
            catch (Exception ex)
            {
			    Log.Error(ex);
			    // A bare throw rethrows the original exception with its stack trace intact, so WCF
			    // faults reach the client unchanged after logging.
			    throw;
			}
		}

		#region Age Verification Methods

        /// <summary>
        /// Check to see if the user is marked as AgeVerified.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <returns>True if the device is Age Verified.</returns>
        [AuditBehavior]
        public bool AgeVerified(Guid sessionId, Guid deviceId)
        {
            bool verified = false;
            try
            {
                UserSession userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                // This fault is raised inside the try block, so it is also logged by the catch
                // before being rethrown.
                if (userSession == null || ObjUtils.IsEmpty(userSession.SessionId))
                {
                    throw new FaultException<RenrotecDeviceNotAttachedException>(
                        new RenrotecDeviceNotAttachedException(
                            string.Format(CommonResource.session_invalid_device_location, deviceId)),
                        CommonResource.faultreason_InvalidSession);
                }

                verified = _tableManager.AgeVerified(deviceId); // Calls out to Table Management if needed.
                // The session flag is overwritten with the result every time, so a false answer
                // clears an earlier true.
                userSession.AgeVerified = verified; 
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return verified;
        }

        /// <summary>
        /// Check to see if the user is marked as AgeVerified.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <returns>True if the device is Age Verified.</returns>
        public bool AgeVerifiedWithAge(Guid sessionId, Guid deviceId, int age)
        {
            bool verified = false;
            try
            {
                UserSession userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                if (userSession == null || ObjUtils.IsEmpty(userSession.SessionId))
                {
                    throw new FaultException<RenrotecDeviceNotAttachedException>(
                        new RenrotecDeviceNotAttachedException(
                            string.Format(CommonResource.session_invalid_device_location, deviceId)),
                        CommonResource.faultreason_InvalidSession);
                }

                verified = _tableManager.AgeVerifiedWithAge(deviceId, age); // Calls out to Table Management if needed.
                userSession.AgeVerified = verified;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return verified;
        }

        /// <summary>
        /// Request that the user be marked as AgeVerified.
        /// This does NOT indicate that the player has presented and age verification id,
        /// only that we are entering age verification mode and awaiting his identification!
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool RequestAgeVerification(Guid sessionId, Guid deviceId, Guid userId = default)
        {
            bool ret = false;

            Log.InfoFormat("AgeVerificationRequest:  DeviceId = {0} UserId = {1}", deviceId, userId);

            try
            {
                // The device is checked before its location, so an unknown device faults as an
                // invalid device rather than as an invalid location.
                if (!RenrotecServices.SessionMgr.IsValidDevice(deviceId)) 
                {
                    throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(
                        String.Format(CommonResource.session_invalid_device, deviceId)),
                        CommonResource.faultreason_InvalidDevice);
                }

                Guid locationId = RenrotecServices.SessionMgr.GetLocationByDevice(deviceId);
                if (ObjUtils.IsEmpty(locationId))
                {
                    throw new FaultException<RenrotecInvalidLocationException>(new RenrotecInvalidLocationException(
                        CommonResource.session_invalid_device_location), CommonResource.faultreason_InvalidLocation);
                }

                // This only starts the request; per the summary, the session's AgeVerified flag is
                // left unchanged.
                ret = _tableManager.RequestAgeVerification(sessionId, deviceId, locationId, userId);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            
            return ret;
        }	    

        /// <summary>
        /// This service call handles a generic message.  It is understood that this function is meant to support
        /// exemption logic for capturing a PNR or an actual photo id number, and we will be checking the 
        /// message type.
        /// </summary>
        /// <param name="message"></param>
        public void NotifyTableManagementSystem(Guid sessionId, Guid deviceId, TableManagementSystemMessage message)
        {
            // Only the device id and the message are forwarded. The session id is ignored, and
            // exceptions propagate without being logged here.
            _tableManager.NotifyTableManagement(deviceId, message);
        }

        #endregion

        #endregion
    }
}
