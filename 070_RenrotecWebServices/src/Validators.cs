/*
 * Static checks that WCF and Web API services call before acting on devices, sessions, users,
 * jobs, adjustment reasons, teams and clock-outs. Identifier checks look the id up through the
 * session manager or a DAL class and either return false or throw a typed FaultException, chosen
 * by a throwException flag. Open-check checks read the sessions held by the session manager; some
 * throw a plain Exception and others return a response object listing what is still open. Every
 * method shares the static SessionManager property, and the location name lookups share one
 * ConfigurationManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using log4net;
using Renrotec.TeamManagement.Response;
using Renrotec.DailyManagement;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Payments;
using Renrotec.WebServices;
using Renrotec.WebServices.Data;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.Commons.Enumerators;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.ConfigurationManagement;
using Renrotec.CouponManagement;
using Renrotec.DrawerManagement;
using Renrotec.JukeboxManagement;
using Renrotec.MemberManagement;
using Renrotec.MessageManagement;
using Renrotec.MoneyManagement;
using Renrotec.OfferManagement;
using Renrotec.PricingEngine;
using Renrotec.ServiceAgent.TorveTec;
using Renrotec.SessionManagement;
using Renrotec.SocketManagement;
using Renrotec.TableManagement;
using Renrotec.TeamManagement;
using Renrotec.TimeClockManagement;
using Renrotec.TransactionManagement;
using Renrotec.VaultManagement;
using NodaTime;
using System.ServiceModel.Discovery;
using Renrotec.AlertManagement;
using Renrotec.AuditLogManagement;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.OrderManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.PaymentManagement;
using Renrotec.TextMessagingManagement;

namespace Renrotec.WebServices
{
    public static class Validators
    {
        private static log4net.ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// One ConfigurationManager is shared by all callers and is used only to turn session
        /// location ids into location records for the responses.
        /// </summary>
        private static ConfigurationManager cm = new ConfigurationManager();

        private static ISessionManager _sessionManager = null;
        /// <summary>
        /// Returns the manager set through this property or through SetSessionManager, or
        /// RenrotecServices.SessionMgr when none has been set. Setting null brings the fallback
        /// back.
        /// </summary>
        public static ISessionManager SessionManager
        {
            get
            {
                if (_sessionManager == null)
                {
                   return RenrotecServices.SessionMgr;
                }
                return _sessionManager;
            }
            set
            {
                _sessionManager = value;
            }
        }

        /// <summary>
        /// Same effect as the SessionManager setter.
        /// </summary>
        public static void SetSessionManager(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// Returns true for a known device. For an unknown device it throws a FaultException
        /// carrying RenrotecInvalidDeviceException when throwException is true, and returns false
        /// otherwise.
        /// </summary>
        public static bool ValidateDeviceWithThrowExceptionOption(Guid deviceId, bool throwException = true)
        {
            bool bResult = false;

            try
            {
                // The system user id is only logged as a warning here. The id is still checked
                // like any other device id.
                if (deviceId == SystemSettings.RenrotecSystemUserId)
                {
                    Log.Warn("Attempted validate device with System Id");
                }

                bResult = SessionManager.IsValidDevice(deviceId);

                if (!bResult && throwException)
                {
                    throw new FaultException<RenrotecInvalidDeviceException>(
                        new RenrotecInvalidDeviceException(
                            String.Format(CommonResource.session_invalid_device, deviceId)),
                            CommonResource.faultreason_InvalidDevice);
                }
            }
            catch (Exception e)
            {
                // The catch also sees the fault thrown just above, so an invalid device is logged
                // as an error and then rethrown unchanged.
                Log.Error(e);
                throw;
            }

            return bResult;
        }

        /// <summary>
        /// A session is valid when the session manager still returns a UserSession for the id.
        /// </summary>
        public static bool ValidateSessionWithThrowExceptionOption(Guid sessionId, bool throwException = true)
        {
            bool bResult = false;

            try
            {
                bResult = (SessionManager.GetUserSession(sessionId) != null);

                if (throwException && (!bResult))
                {
                    throw new FaultException<RenrotecInvalidSessionException>(
                        new RenrotecInvalidSessionException(
                            String.Format(Renrotec.Common.Exceptions.Resources.CommonResource.session_invalid_session, sessionId)),
                            CommonResource.faultreason_InvalidSession);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            return bResult;
        }

        /// <summary>
        /// A null session throws with "NULL" in the message when throwException is true, and
        /// returns false when it is false. A non-null session is checked again by id, so a session
        /// object that has since been removed from the session manager fails.
        /// </summary>
        public static bool ValidateSessionWithThrowExceptionOption(UserSession us, bool throwException = true)
        {
            bool bResult = false;

            try
            {
                if(us == null && throwException)
                    throw new FaultException<RenrotecInvalidSessionException>(
                        new RenrotecInvalidSessionException(
                            String.Format(Renrotec.Common.Exceptions.Resources.CommonResource.session_invalid_session, "NULL")),
                            CommonResource.faultreason_InvalidSession);


                if (us != null)
                {
                    bResult = ValidateSessionWithThrowExceptionOption(us.SessionId, throwException);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            return bResult;
        }

        public static bool ValidateSessionAndDeviceWithThrowExceptionOption(Guid sessionId, Guid deviceId, bool throwException = true)
        {
            // The && short-circuits, so the device is checked first. With throwException false, an
            // invalid device returns false without checking the session. With throwException true,
            // the device fault is the one thrown.
            return ValidateDeviceWithThrowExceptionOption(deviceId, throwException) && ValidateSessionWithThrowExceptionOption(sessionId, throwException);
        }

        public static bool ValidateSessionAndDeviceWithThrowExceptionOption(UserSession us, Guid deviceId, bool throwException = true)
        {
            return ValidateDeviceWithThrowExceptionOption(deviceId, throwException) && ValidateSessionWithThrowExceptionOption(us, throwException);
        }

        /// <summary>
        /// Checks existence only, by loading the user record through a new UserDal. The resource
        /// text is used both as the exception message and as the fault reason.
        /// </summary>
        public static bool ValidateUserWithThrowExceptionOption(Guid userId, bool throwException = true)
        {
            UserDal ud = new UserDal();
            bool bResult = false;

            try
            {
                bResult = ud.SelectRecordById(userId) != null;
                if (!bResult && throwException)
                    throw new FaultException<RenrotecInvalidUserException>(
                    new RenrotecInvalidUserException(
                        String.Format(CommonResource.faultreason_InvalidUser)),
                        CommonResource.faultreason_InvalidUser);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            return bResult;
        }

        /// <summary>
        /// Same pattern as the user check, using JobDal and RenrotecInvalidJobException.
        /// </summary>
        public static bool ValidateJobWithThrowExceptionOption(Guid jobId, bool throwException = true)
        {
            JobDal jd = new JobDal();
            bool bResult = false;

            try
            {
                bResult = jd.SelectRecordById(jobId) != null;
                if (!bResult && throwException)
                    throw new FaultException<RenrotecInvalidJobException>(
                    new RenrotecInvalidJobException(
                        String.Format(CommonResource.faultreason_InvalidJob)),
                        CommonResource.faultreason_InvalidJob);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            return bResult;
        }

        /// <summary>
        /// Same pattern, using AdjustmentReasonDal and RenrotecInvalidAdjustmentException.
        /// </summary>
        public static bool ValidateAdjustmentReasonWithThrowExceptionOption(Guid adjustmentReasonId, bool throwException = true)
        {
            AdjustmentReasonDal adjustmentReasonDal = new AdjustmentReasonDal();
            bool bResult = false;

            try
            {
                bResult = adjustmentReasonDal.SelectRecordById(adjustmentReasonId) != null;
                if (!bResult && throwException)
                    throw new FaultException<RenrotecInvalidAdjustmentException>(
                    new RenrotecInvalidAdjustmentException(
                        CommonResource.faultreason_InvalidAdjustment),
                        CommonResource.faultreason_InvalidAdjustment);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            return bResult;
        }

        /// <summary>
        /// Looks at sessions owned by the user or belonging to any of the given teams. It throws a
        /// plain Exception rather than a FaultException when any of them is open.
        /// </summary>
        public static void ValidateUserHasNoOpenChecks(Guid userId, List<int> teamNumbers)
        {
            var userSessions = SessionManager.GetActiveUserSessionsByOwnerIdOrTeamNumbers(userId, teamNumbers).ToList();

            if (userSessions.Any())
            {
                if (UserSessionsHaveOpenChecks(userSessions))
                {
                    throw new Exception("You have unfinished transactions. Finalize all transactions or assign them to another user.");
                }
            }
        }

        /// <summary>
        /// A session is open when it has any check whose type is not Payment, or a pending order
        /// with at least one item. A session holding only Payment checks counts as clear. An empty
        /// list gives false.
        /// </summary>
        private static bool UserSessionsHaveOpenChecks(List<UserSession> userSessions)
        {
            return userSessions.Any(userSession =>
                (userSession.Checks != null && userSession.Checks.Any(c =>
                    c.TransactionType != CheckTransactionType.Payment))
                || (userSession.Order != null && userSession.Order.OrderItems != null && userSession.Order.OrderItems.Any()));
        }

        /// <summary>
        /// Checks open checks through the daily manager of the application state rather than
        /// through the session manager. It throws when there is at least one.
        /// </summary>
        public static void ValidateAnyOpenChecks()
        {
            var dailyMgr = RenrotecServices.AppState.DailyMgr;
            var openChecks = dailyMgr.GetOpenChecks();

            if (openChecks.Any())
            {
                throw new Exception("There are unfinished transactions.");
            }
        }

        /// <summary>
        /// The sessions assigned to the user are checked before the user's location assignments. A
        /// user with both gets the check message.
        /// </summary>
        public static void ValidateUserHasNoLocationAssignments(Guid userId)
        {
            var userSessions = SessionManager.GetActiveUserSessionsByAssignedId(userId).ToList();

            if (userSessions.Any())
                throw new Exception("You are assigned to checks. Reassign or close your checks.");

            var locationIds = LocationService.GetLocationIdsForAssignedUser(userId);

            if (locationIds.Any())
                throw new Exception("You are assigned to locations. Assign or remove your location assignments.");
        }

        public static ValidateUserHasNoOpenChecksResponse ValidateEntireHouseHasAllCashedOutSessions()
        {
            var validateUser = new ValidateUserHasNoOpenChecksResponse();

            // The meaning of the four flags passed to GetUserSessions is defined by the session
            // manager.
            var userSessions = SessionManager.GetUserSessions(true, true, false, true).Where(o => o.OwnerId != Guid.Empty);  //Get all sessions of UI users 
            if (userSessions.Any())
            {
                //There are sessions, so there are UI staff
                var userIds = new List<Tuple<Guid, string>>();
                foreach (var userSession in userSessions.ToList())
                {
                    //staff sessions that has no CashoutId
                    if (userSession.Checks.Any(o => o.CashoutId == null && o.TransactionType != CheckTransactionType.Payment))
                    {
                        // Each owner is normally added once, from their first flagged session.
                        // Sessions owned by ApplicationSettings.SystemId are added every time they
                        // are flagged.
                        if (userIds.FirstOrDefault(ui => ui.Item1 == userSession.OwnerId) == null || userSession.OwnerId == ApplicationSettings.SystemId)
                        {
                            // Item2 holds the number of the session's first check, of any type, as
                            // text. A missing number becomes "", because a null nullable
                            // concatenated with "" gives an empty string. That text is later
                            // stored in the UserName field.
                            userIds.Add(new Tuple<Guid, string>(userSession.OwnerId, userSession.Checks?.FirstOrDefault()?.CheckNumber + ""));//Track user id and check number
                        }
                    }
                }

                if (userIds.Any())
                {
                    //Have sessions
                    validateUser.IsUserChecksAndOrdersClear = false;
                    // With no flagged sessions, the response is returned as constructed.
                    validateUser.ValidationMessage = "There are checks that are not cashed out. All staff must cash out their checks before finalizing the entire house cashout.";

                    foreach (var ui in userIds)
                    {
                        validateUser.Users.Add(new Users { UserId = ui.Item1, UserName = ui.Item2 });
                    }
                }
            }
            return validateUser;
        }

        /// <summary>
        /// Returns a response instead of throwing. Once any of the sessions is open, every one of
        /// them is listed by location, including clear ones. For example, sessions at locations A
        /// (Payment checks only) and B (check 12) produce two entries: A with no checks and B with
        /// check 12.
        /// </summary>
        public static ValidateUserHasNoOpenChecksResponse ValidateUserHasNoOpenChecks2(Guid userId, List<int> teamNumbers)
        {
            var userSessions = SessionManager.GetActiveUserSessionsByOwnerIdOrTeamNumbers(userId, teamNumbers).ToList();
            var validateUser = new ValidateUserHasNoOpenChecksResponse();
            if (userSessions.Any())
            {
                if (UserSessionsHaveOpenChecks(userSessions))
                {
                    validateUser.IsUserChecksAndOrdersClear = false;
                    validateUser.ValidationMessage = "You have unfinished transactions. Finalize all transactions or assign them to another user.";
                    foreach (var us in userSessions)
                    {
                        var locChecks = new LocationChecks();
                        // The location record is looked up by the session's location id to fill in
                        // its id and name.
                        var loc = cm.GetLocationById(us.LocationId);
                        locChecks.LocationId = loc.LocationId;
                        locChecks.LocationName = loc?.Name ?? "";
                        if (us.Order != null && us.Order.OrderItems != null && us.Order.OrderItems.Any())
                            locChecks.HasPendingOrders = true;

                        // Payment-type checks and checks without a number are left out of the
                        // list.
                        foreach (var check in us.Checks.Where(o => o.TransactionType != CheckTransactionType.Payment))
                        {
                            if (check.CheckNumber.HasValue)
                                locChecks.Checks.Add(check.CheckNumber.Value);
                        }

                        validateUser.LocationChecks.Add(locChecks);
                    }
                }
            }

            return validateUser;
        }

        /// <summary>
        /// Same as ValidateUserHasNoOpenChecks2, but over all active sessions. Only locations with
        /// listed checks or a pending order are added. In the A and B example, only B appears.
        /// </summary>
        public static ValidateUserHasNoOpenChecksResponse ValidateUsersHaveNoOpenChecks()
        {
            var userSessions = SessionManager.GetActiveUserSessions().ToList();
            var validateUser = new ValidateUserHasNoOpenChecksResponse();
            if (userSessions.Any())
            {
                if (UserSessionsHaveOpenChecks(userSessions))
                {
                    validateUser.IsUserChecksAndOrdersClear = false;
                    validateUser.ValidationMessage = "You have unfinished transactions. Finalize all transactions before proceeding with house cashout.";
                    foreach (var us in userSessions)
                    {
                        var locChecks = new LocationChecks();
                        var loc = cm.GetLocationById(us.LocationId);
                        locChecks.LocationId = loc.LocationId;
                        locChecks.LocationName = loc?.Name ?? "";
                        if (us.Order != null && us.Order.OrderItems != null && us.Order.OrderItems.Any())
                            locChecks.HasPendingOrders = true;

                        foreach (var check in us.Checks.Where(o => o.TransactionType != CheckTransactionType.Payment))
                        {
                            if (check.CheckNumber.HasValue)
                                locChecks.Checks.Add(check.CheckNumber.Value);
                        }

                        // This filter is what keeps clear locations out of the response.
                        if(locChecks.Checks.Any() || locChecks.HasPendingOrders)
                            validateUser.LocationChecks.Add(locChecks);
                    }
                }
            }

            return validateUser;
        }

        /// <summary>
        /// Finds the team by number in the cache. An unknown team returns an empty list.
        /// </summary>
        public static List<SessionsSummary> ValidateTeamHasNoOpenChecks(int teamNumber)
        {
            var team = CacheManager.Instance.Teams.CacheData.AllTeams.FirstOrDefault(t => t.Number == teamNumber);

            var openChecks = new List<SessionsSummary>();
            if (team != null)
            {
                foreach (var locationId in team.LocaltionIds)
                {
                    var activeSession = SessionManager.GetUserSessionByLocationId(locationId);
                    if (activeSession != null)
                    {
                        // For teams, any check at all counts, Payment type included, as does a
                        // pending order with items. This is wider than the rule in
                        // UserSessionsHaveOpenChecks.
                        if ((activeSession.Checks != null && activeSession.Checks.Any()) ||
                            (activeSession.Order != null && activeSession.Order.OrderItems != null && activeSession.Order.OrderItems.Any()))
                        {
                            var locationInfo = cm.GetLocationById(activeSession.LocationId);
                            openChecks.Add(new SessionsSummary
                            {
                                SessionId = activeSession.SessionId,
                                LocationId = activeSession.LocationId,
                                LocationName = locationInfo.Name,
                                OwnerId = activeSession.OwnerId,
                                Remarks = CommonResource.team_has_open_checks
                            });
                        }
                    }
                }
            }

            return openChecks;
        }

        /// <summary>
        /// Returns false as soon as one of the locations has an active session owned by the user.
        /// It returns true when none does, and also for an empty list.
        /// </summary>
        public static bool ValidateTeamUserHasNoOwnedSession(Guid userId, List<Guid> locationIds)
        {
            foreach (var locationId in locationIds)
            {
                var activeSession = SessionManager.GetUserSessionByLocationId(locationId);
                if (activeSession != null)
                {
                    if (activeSession.OwnerId == userId)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the tip declaration data needed to clock the user out.
        /// </summary>
        public static GetTipDeclarationForClockOut GetTipDeclarationForClockOut(ITimeClockManager timeClockManager, Guid userId)
        {
            GetTipDeclarationForClockOut response = new GetTipDeclarationForClockOut();

            var latestPunch = timeClockManager.GetLastNonBreakPunch(userId);

            // When the latest non-break punch is already a clock-out on a job whose rule is None,
            // the response is returned untouched. No cashout or tip lookup is made in that case.
            if (latestPunch != null && latestPunch.PunchType == PunchType.ClockOut)
            {
                var job = timeClockManager.GetJob(latestPunch.JobId);
                if (job != null && job.TipDeclarationRule == TipDeclarationRuleEnum.None)
                {
                    return response;
                }
            }

            bool hasNonCashedOutChecks = timeClockManager.HasNonCashedOutChecks(userId);
            // Non-cashed-out checks take precedence. In that case the tip figures are left unset
            // and only the open-cashout flag and message are filled.
            if (hasNonCashedOutChecks)
            {
                response.IsOpenCashout = true;
                response.ValidationMessage = "Finalize your cashout before clocking out.";
            }
            else
            {
                var tipDeclarationInfo = timeClockManager.GetDeclaredTipsForClockOut(userId);

                // The declared tip figures are copied one field at a time from the time clock
                // manager's result into the response.
                response.TipDeclarationInfo.TipShare = tipDeclarationInfo.TipDeclarationInfo.TipShare;
                response.TipDeclarationInfo.ChargedTip = tipDeclarationInfo.TipDeclarationInfo.ChargedTip;
                response.TipDeclarationInfo.MinimumDeclaredTip = tipDeclarationInfo.TipDeclarationInfo.MinimumDeclaredTip;
            }

            return response;
        }
    }
}
