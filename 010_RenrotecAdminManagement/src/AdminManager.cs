using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using AutoMapper;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.DTO;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Roles;
using Renrotec.TimeClockManagement;
using log4net;
using System.Reflection;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Permissions = Renrotec.DAL.DTO.Permissions;

namespace Renrotec.AdminManagement
{
    public class AdminManager : IAdminManager
    {
        #region members

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ITimeClockFactory _timeClockFactory;
        private readonly ICacheManager _cacheManager;

        private static readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();

        private static readonly HashSet<Permissions> PermissionCodesAllowedInTraining = new HashSet<Permissions>
            {
                Permissions.NotClockedInPOSTransactions,
                Permissions.ClockOut,
                Permissions.TransferCheck,
                Permissions.ModifyPrices,
                Permissions.VoidCheck,
                Permissions.PrintChecks,
                Permissions.PerformDrops,
                Permissions.PerformPayouts,
                Permissions.HousePayouts,
                Permissions.ProgPayouts,
                Permissions.Drawers,
                Permissions.MachineJPClear,
                Permissions.PerformProgRefunds,
                Permissions.ProgressiveWinPickup,
                Permissions.ProgressiveMachineMove,
                Permissions.ProgressiveOverride,
                Permissions.ClockIn,
                Permissions.Offline,
                Permissions.ReportBugOrOpinion,
                Permissions.PlayerSignupTransactions,
                Permissions.SiteLock,
                Permissions.AttendantCall,
                Permissions.TransferTablePlayers,
                Permissions.Assistant,
                Permissions.ReissueCheck,
                Permissions.Logout,
                Permissions.PromosCanDoit,
                Permissions.ReprintReceipt,
                Permissions.NoSale,
                Permissions.TicketRedemption,
                Permissions.TableRating,
            };

        private static readonly IObservable<Tuple<RenrotecTopic, RenrotecMessage>> _synchronizedPublishedMessages = _publishedMessages.Synchronize();

        #endregion

        #region constructor

        public AdminManager(ITimeClockFactory timeClockFactory, ICacheManager cacheManager)
        {
            if (timeClockFactory == null)
            {
                throw new ArgumentNullException("timeClockFactory");
            }
            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }
            _timeClockFactory = timeClockFactory;
            _cacheManager = cacheManager;
        }

        #endregion

        #region public methods

        #region Open/Close

        /// <summary>
        /// Returns true when one of the user's job rates has a job holding a permission
        /// with Permission_Code = 64 (Open/Close)
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool UserHasOpenClosePermission(Guid userId)
        {
            Log.DebugFormat("UserHasOpenClosePermission Starting userId{0}", userId);

            User user;

            try
            {
                user = _cacheManager.Users.FirstOrDefault(u => u.UserId == userId);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            if (user == null)
            {
                Log.WarnFormat("No user found with UserId = {0}", userId);
                throw new FaultException<RenrotecInvalidUserException>(
                    new RenrotecInvalidUserException(CommonResource.admin_invalid_user),
                        CommonResource.faultreason_InvalidUser);
            }

            if (user.Disabled)
            {
                Log.WarnFormat("User is disabled. UserId = {0}", userId);
                throw new FaultException<RenrotecInvalidUserException>(
                    new RenrotecInvalidUserException(CommonResource.admin_disabled_user),
                    CommonResource.faultreason_InvalidUser);
            }

            return user.UserJobRates.Any(ujr => ujr.Job.JobPermissions.Any(jp => jp.Permission.PermissionCode == (int) Permissions.OpenClose));
        }

        #endregion

        public User AuthenticateUserWithKeyCode(string keycode, Guid deviceId)
        {
            Log.DebugFormat("AuthenticateUserWithKeyCode Starting for deviceId = {0}", deviceId);

            //Validate whether the user is locked out
            ValidateUserLockout(deviceId);

            Log.DebugFormat("Getting user from cacheManager");
            // Lockout is checked before the lookup so a locked device cannot probe key codes; the
            // lookup is by key code alone, so the first matching user wins if two share a code.
            User user = _cacheManager.Users.Where(u => u.KeyCode == keycode).FirstOrDefault();

            //Update the user lockout 
            UpdateUserLockout(deviceId, user);

            //Validate that the login attempts doesnt exceed the max allowed
            ValidateUserLockout(deviceId);

            if (user == null)
            {
                Log.WarnFormat("No user found for the given KeyCode. deviceId = {0}", deviceId);
                throw new FaultException<RenrotecInvalidUserException>(
                    new RenrotecInvalidUserException(CommonResource.admin_invalid_user),
                        CommonResource.faultreason_InvalidUser);
            }

            if (user.Disabled)
            {
                Log.WarnFormat("User is disabled. UserId = {0}", user.UserId);
                throw new FaultException<RenrotecInvalidUserException>(
                    new RenrotecInvalidUserException(CommonResource.admin_disabled_user),
                    CommonResource.faultreason_InvalidUser);
            }

            Log.DebugFormat("CleanseAllUserJobRoles called for deviceId = {0}",deviceId);
            // Builds AllUserJobRoles from every job before the rates are filtered by clock-in
            // below, so the full list of jobs to assist in survives.
            user = CleanseAllUserJobRoles(Mapper.Map<User>(user));

            user = FilterDuplicateJobRates(user);

            // Note: Can't imagine a scenario in which a payment option that is not active in the 
            //       site can be associated with a job, but there will undoubtedly be discrepancies
            //       because the association entities in the CLI are not deleted at a site rev-update,
            //       and because they are not managed in any way by SFO or DTA.
            user = FilterInactivePaymentOptions(user);

            ITimeClockManager timeClockManager;
            // A missing time clock manager leaves timeClockManager null and skips all clock-in
            // trimming.
            _timeClockFactory.TryGetTimeClockManager(out timeClockManager);

            if (timeClockManager != null && !timeClockManager.UserCanUsePosWithoutClockIn(user.UserId))
            {
                bool userClockedIn = false;
                try
                {
                    // A failure here is logged and treated as not clocked in, which takes the
                    // stricter path.
                    userClockedIn = timeClockManager.IsUserClockedIn(user.UserId);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }

                if (!userClockedIn)
                {
                    Log.DebugFormat("Strip adjustmentreasons, locations, payment options from all job objects for deviceId = {0}", deviceId);
                    // Guid.Empty matches no job, so every job loses payment options, adjustment
                    // reasons and area access, while job permissions stay.
                    user = StripUnusedDataProtectJobData(user, Guid.Empty);
                }
                else
                {
                    Log.DebugFormat("FilterPermissionsByCurrentJob called for deviceId = {0}", deviceId);
                    user = FilterPermissionsByCurrentJob(user);
                }
            }

            // Roles are dropped from every returned user, so the training filter below has no
            // roles to trim on this path.
            user.UserRoles = null;

            Log.DebugFormat("Checking for Training User for deviceId = {0}", deviceId);
            if (_cacheManager.IsTrainingUser(user.UserId))
            {
                user.IsTraining = true;

                Log.DebugFormat("FilterPermissionsNotAllowedInTraining called for deviceId = {0}", deviceId);
                // Returns a mapped copy rather than the user object handled above.
                User filtered = FilterPermissionsNotAllowedInTraining(user);
                Log.DebugFormat("Returning User {0} for deviceId = {1}", filtered.FullName, deviceId);
                return filtered;
            }
            user.IsTraining = false;

            Log.DebugFormat("Returning User {0} for deviceId = {1}", user.FullName, deviceId);
            return user;
        }

        /// <summary>
        /// This method validates whether the user is locked out
        /// </summary>
        /// <param name="deviceId"></param>
        private void ValidateUserLockout(Guid deviceId)
        {
            //exit in case of user lockout disabled
            if (!ApplicationSettings.UserLockoutEnabled)
                return;

            UserLockout userLockout;

            //check for lockout for given device
            if (!_cacheManager.UserLockoutByDeviceId.TryGetValue(deviceId, out userLockout))
                return;

            // check if user is locked and the lockout period is not yet expired
            if (userLockout.LockoutEndDate.HasValue && DateTime.Now < userLockout.LockoutEndDate.Value)
            {
                Log.WarnFormat("User account is locked out for {0}s.", userLockout.LockoutDuration.TotalSeconds);
                
                string faultReason = string.Format(CommonResource.faultreason_user_lockedout_format, userLockout.LockoutDuration.TotalSeconds);

                // throw invalid user exception
                throw new FaultException<RenrotecInvalidUserException>(
                    new RenrotecInvalidUserException(CommonResource.admin_invalid_user),
                    faultReason);
            }

            //cleanup lockout
            userLockout.LockoutEndDate = null;

            //update invalid login attempts and lockout duration
            _cacheManager.UpdateUserLockout(deviceId, userLockout);
            
        }

        /// <summary>
        /// This method is resposible for updating the lockout cache if user fails to login to POS
        /// If the user successfully login to system, failed attempts are cleared
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="user"></param>
        private void UpdateUserLockout(Guid deviceId, User user)
        {
            //exit in case of user lockout disabled
            if (!ApplicationSettings.UserLockoutEnabled)
                return;

            UserLockout userLockout;

            //check for lockout for given device
            if (!_cacheManager.UserLockoutByDeviceId.TryGetValue(deviceId, out userLockout))
            {
                userLockout = new UserLockout();
            }


            //check if user is valid
            if ((user == null || user.Disabled))
            {
                // The counter keeps rising after the limit, so each further failure while unlocked
                // renews the lockout.
                userLockout.InvalidLoginAttempts += 1;

                if (userLockout.InvalidLoginAttempts >= userLockout.Options.MaxInvalidLoginAttempts)
                {
                    // Duration grows by one increment per lockout until it reaches or passes the
                    // maximum; it may overshoot by up to one increment. Example: increment 30s,
                    // max 120s gives 30, 60, 90, 120, 120.
                    if (userLockout.LockoutDuration < userLockout.Options.MaxLockoutDuration)
                    {
                        userLockout.LockoutDuration += userLockout.Options.LockoutDurationIncrement;
                    }
                    userLockout.LockoutEndDate = DateTime.Now.Add(userLockout.LockoutDuration);
                }
            }
            else
            {
                // A valid user resets everything for the device, whoever failed before.
                userLockout.InvalidLoginAttempts = 0;
                userLockout.LockoutDuration = TimeSpan.Zero;
                userLockout.LockoutEndDate = null;
            }

            //update invalid login attempts and lockout duration
            _cacheManager.UpdateUserLockout(deviceId, userLockout);
        }

        /// <summary>
        /// Works on a mapped copy so the cached user is not changed. The preserved job keeps all
        /// its data.
        /// </summary>
        private User StripUnusedDataProtectJobData(User user, Guid preserveJobId)
        {
            var user2 = Mapper.Map<User>(user);

            // select UserJobRates that are NOT for current job, supporting manager acting as assistant
            List<UserJobRate> removed = user2.UserJobRates.Where(o => o.JobId != preserveJobId).ToList();
            foreach (UserJobRate rem in removed)
            {
                rem.Job.JobPaymentOptions.Clear();
                rem.Job.JobAdjustmentReasons.Clear();
                rem.Job.JobAreasAccesses.Clear();

                // Permissions are kept when nothing is preserved, so a user not clocked in still
                // signs in with their permissions.
                if (preserveJobId != Guid.Empty)
                {
                    // when assistant, we have actual ClockedInJob, so we can
                    // strip all the job permissions (so assistant cannot manage, unless s/he clocks in for that reason)
                    rem.Job.JobPermissions.Clear();
                }
            }
            return user2;
        }

        public List<User> GetUsers(Guid deviceId, bool enabledOnly = false)
        {
            Log.DebugFormat("GetUsers called, deviceId={0}", deviceId);

            var curr = _cacheManager.Users;

            // accuracy: these are the only valid records of the given type,
            //           and we should NOT remove from the cache.
            return
                enabledOnly
                    ? curr.Where(o => !o.Disabled).ToList()
                    : curr;
        }

        public DateTime GetUsersTimestamp()
        {
            return _cacheManager.UserCacheTimestamp;
        }

        public List<Job> GetJobs(Guid deviceId)
        {
            Log.DebugFormat("GetJobs called, deviceId={0}", deviceId);
            
            // Read straight from the data layer on every call, not from the cache.
            List<Renrotec.DAL.Job> curr = new Renrotec.DAL.JobDal().SelectRecordAll();

            return Mapper.Map<List<Renrotec.DAL.Job>, List<Job>>(curr);
        }
        public User FilterPermissionsByCurrentJob(User user)
        {
            User user2 = Mapper.Map<User>(user);
            try
            {
                ITimeClockManager timeClockManager;
                _timeClockFactory.TryGetTimeClockManager(out timeClockManager);
                if (timeClockManager == null)
                {
                    return user2;
                }

                // A clock-in from break also counts as clocked in here.
                if (timeClockManager.IsUserClockedIn(user.UserId) ||
                    timeClockManager.IsUserClockedInFromBreak(user.UserId))
                {
                    // Assumes a current punch exists when either check above is true; a null punch
                    // would throw and be rethrown.
                    Guid currentJobId = timeClockManager.GetCurrentPunch(user.UserId).JobId;

                    List<UserJobRate> filteredUserJobRates = user2.UserJobRates.Where
                        (ujr => ujr.JobId == currentJobId).ToList();

                    user2.UserJobRates = filteredUserJobRates;

                    Log.DebugFormat("Strip adjustmentreasons, locations, payment options from all job objects, project currentJobId={0}", currentJobId);
                    // Starts again from the original user, so the job-rate filter just made on
                    // user2 is replaced: all rates come back, and only the current job keeps its
                    // data and permissions.
                    user2 = StripUnusedDataProtectJobData(user, currentJobId);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            return user2;
        }

        public User EnlistUserInTraining(Guid deviceId, Guid userId)
        {
            // An unknown user id still reaches the filter below with null.
            User user = _cacheManager.Users.Where(u => u.UserId == userId).FirstOrDefault();
            if (user != null)
            {
                if (!_cacheManager.IsTrainingUser(userId))
                {
                    _cacheManager.EnlistTrainingUser(deviceId, userId);
                }
                // Sets the flag on the cached user object, which other callers see.
                user.IsTraining = true;
            }

            User trainingUser = FilterPermissionsNotAllowedInTraining(user);

            return trainingUser;
        }

        public User DismissUserFromTraining(Guid deviceId, Guid userId)
        {
            User user = _cacheManager.Users.Where(u => u.UserId == userId).FirstOrDefault();
            if (user != null)
            {
                if (_cacheManager.IsTrainingUser(userId))
                {
                    _cacheManager.DismissTrainingUser(deviceId, userId);
                }
                user.IsTraining = false;
            }

            // Mapping still happens, but with IsTraining false the permissions are returned
            // untrimmed.
            User nonTrainingUser = FilterPermissionsNotAllowedInTraining(user);

            return nonTrainingUser;
        }

        public void ValidateUserCanActOnObject(Guid userId, ITraining trainableObject)
        {
            bool userIsTraining = _cacheManager.IsTrainingUser(userId);
            // Only a mismatch between the user's training state and the object's throws; with an
            // empty user id the training state cannot be known, so the message says so.
            if (userIsTraining != trainableObject.IsTraining)
            {
                string objectTypeName = GetObjectTypeName(trainableObject);

                if (userId == Guid.Empty)
                {
                    throw RenrotecExceptionWrapper.Throw<RenrotecInvalidUserStateException>(
                        new RenrotecInvalidUserStateException(string.Format(CommonResource.user_state_training_mode_indeterminate_client_format, objectTypeName)));
                }

                if (userIsTraining)
                {
                    throw RenrotecExceptionWrapper.Throw<RenrotecInvalidUserStateException>(
                        new RenrotecInvalidUserStateException(string.Format(CommonResource.user_state_training_mode_cannot_modify_non_training_format, objectTypeName.ToLower())));
                }

                throw RenrotecExceptionWrapper.Throw<RenrotecInvalidUserStateException>(
                    new RenrotecInvalidUserStateException(string.Format(CommonResource.user_state_non_training_cannot_modify_training_format, objectTypeName.ToLower())));
            }
        }

        public void ValidateUserCanOpenClose(Guid userId)
        {
        }

        private string GetObjectTypeName(object o)
        {
            // Keeps the text after the last dot of the full type name; for nested or generic types
            // this is not the bare class name.
            return o.GetType().ToString().Split('.').Last();
        }

        public User FilterPermissionsNotAllowedInTraining(User cacheUser)
        {
            User user = Mapper.Map<User>(cacheUser);
            if (user.IsTraining)
            {
                foreach (UserJobRate ujr in user.UserJobRates)
                {
                    // Permission codes are cast to the enum, so an unknown code is not in the set
                    // and is removed.
                    ujr.Job.JobPermissions = ujr.Job.JobPermissions.Where(jp => PermissionCodesAllowedInTraining.Contains((Permissions)jp.Permission.PermissionCode)).ToList();
                }

                // Throws if UserRoles is null, as it is after AuthenticateUserWithKeyCode clears
                // it.
                foreach (UserRole ur in user.UserRoles)
                {
                    ur.Role.RolePermissions = ur.Role.RolePermissions.Where(rp => PermissionCodesAllowedInTraining.Contains((Permissions)rp.Permission.PermissionCode)).ToList();
                }
            }

            return user;
        }


        #endregion

        public void UpdateSiteStatusCloseStateCache(OverrideState state)
        {
            // Sets both the site state and the guest-facing state to the same value.
            _cacheManager.SiteOpenState.UpdateCacheValue(state);
            _cacheManager.GuestFacingOverrideState.UpdateCacheValue(state);
        }

        public void OpenSite()
        {
            // Only the site state changes here; the guest-facing state is left as it was.
            _cacheManager.SiteOpenState.UpdateCacheValue(OverrideState.DeTouched);
            CreateSiteOpenMessage();
        }

        public bool CanUserOpenCloseSite(Guid userId)
        {
            User user = _cacheManager.Users.Find(u => u.UserId == userId);
            // Same test as UserHasOpenClosePermission, but a missing or disabled user gives false
            // instead of a fault.
            return user != null && !user.Disabled && user.UserJobRates.Any(ujr => ujr.Job.JobPermissions.Any(p => p.Permission.PermissionCode == (int)Permissions.OpenClose));
        }

        #region helper methods

        #region messages
        private void CreateSiteOpenMessage()
        {
            string wrapRenrotecMessagePayload;
            MessageInfo msgInfo;
            MessageContainer msgContainer;

            RenrotecMessage renrotecMsg = new RenrotecMessage
            {
                Event = RenrotecEvent.RenrotecMessage,
                Priority = MessagePriorityType.Text,
            };

            msgInfo = new MessageInfo
            {
                Name = "SiteOpened",
                Value = string.Empty,
            };

            msgContainer = new MessageContainer
            {
                Name = SystemEventType.Global.ToString(),
            };

            msgInfo.Containers.Add(msgContainer);

            wrapRenrotecMessagePayload = RenrotecMessage.PrepareRenrotecMessageTree(
                RenrotecTopic.SiteBroadcast,
                RenrotecEvent.RenrotecMessage,
                MessagePriorityType.Text,
                msgInfo,
                true);

            renrotecMsg.Payload = wrapRenrotecMessagePayload;

            // publish
            PublishMessage(RenrotecTopic.SiteBroadcast, renrotecMsg);

        }

        private void PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
        {
            try
            {
                // The subject is static, so every AdminManager instance publishes to the same
                // subscribers; subscriber errors are logged and not passed back to the caller.
                _publishedMessages.OnNext(Tuple.Create(t, renrotecMsg));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Synchronize serializes delivery when several instances publish at once.
        /// </summary>
        public static IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get
            {
                return _synchronizedPublishedMessages;
            } }

        #endregion

        /// <summary>
        /// Builds AllUserJobRoles with one entry (job id and name) for each job the user holds
        /// (we use this info to build list of Jobs for which user can assist)
        /// </summary>
        /// <param name="user">a user entry from cached information</param>
        /// <returns>the same user with AllUserJobRoles filled in</returns>
        private User CleanseAllUserJobRoles(User user)
        {
            user.AllUserJobRoles = new List<UserJobRate>();

            foreach (UserJobRate userJobRate in user.UserJobRates)
            {
                // Keeps one entry per job id even if the user has several rates for that job.
                if (!user.AllUserJobRoles.Any(ujr => ujr.JobId == userJobRate.JobId))
                {
                    user.AllUserJobRoles.Add(new UserJobRate { JobId = userJobRate.JobId, UserId = userJobRate.UserId, Job = new Job { JobId = userJobRate.JobId, Name = userJobRate.Job.Name } });
                }
            }
            return user;
        }

        /// <summary>
        /// Eliminates duplicate UserJobRate for the same user and job
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private User FilterDuplicateJobRates(User user)
        {
            List<UserJobRate> userJobRates = new List<UserJobRate>();
            // A null rate list is left null, and the steps after this one would throw on it.
            if (user.UserJobRates != null)
            {
                foreach (UserJobRate userJobRate in user.UserJobRates)
                {
                    // The first rate for each job wins; later rates for the same job are dropped.
                    if (!userJobRates.Any(ujr => ujr.JobId == userJobRate.JobId))
                    {
                        userJobRates.Add(userJobRate);
                    }
                }
                user.UserJobRates = userJobRates;
            }
            return user;
        }

        /// <summary>
        /// Removes job payment options that are not active on the site
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private User FilterInactivePaymentOptions(User user)
        {
            var inactiveSitePaymentOptions = _cacheManager.CALSAVOJson.CacheData.PaymentOptionInActiveSites.GetAllItems();

            // NOTE: This is not entirely accurate because some payment option / job associations may not
            //       be deleted at a site rev-update.
            IEnumerable<PaymentOptions> activePaymentOptions = _cacheManager.CALSAVOJson.CacheData.PaymentOptions.Where(p => p.IsActive == true && !inactiveSitePaymentOptions.Any(po => po.PaymentOptionId == p.PaymentOptionId));
            
            // Changes the passed user's jobs in place rather than a copy.
            foreach(UserJobRate userJobRate in user.UserJobRates) {
                var filteredPaymentOptions = userJobRate.Job.JobPaymentOptions.Where(jpo => activePaymentOptions.Any(apo => apo.PaymentOptionId.Equals(jpo.PaymentOptionId)));
                userJobRate.Job.JobPaymentOptions = filteredPaymentOptions.ToList();
            }

            return user;
        }

        #endregion
    }
}
