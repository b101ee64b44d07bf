using System;
using System.Collections.Generic;
using System.ServiceModel;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement.DTO;
using Renrotec.Common.Exceptions;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.Interface;

namespace Renrotec.AdminManagement
{
    public interface IAdminManager
    {
        /// <summary>
        /// Counts toward the device lockout on every call, and throws a fault when locked, unknown
        /// or disabled.
        /// </summary>
        User AuthenticateUserWithKeyCode(string keycode, Guid deviceId);
        /// <summary>
        /// With enabledOnly false the cached list is returned as is.
        /// </summary>
        List<User> GetUsers(Guid deviceId, bool enabledOnly = false);
        DateTime GetUsersTimestamp();
        List<Job> GetJobs(Guid deviceId);
        /// <summary>
        /// Enlist and dismiss return a filtered copy of the user, or throw when the user id is
        /// unknown.
        /// </summary>
        User EnlistUserInTraining(Guid deviceId, Guid userId);
        User DismissUserFromTraining(Guid deviceId, Guid userId);
        /// <summary>
        /// Throws when the user's training state differs from the object's.
        /// </summary>
        void ValidateUserCanActOnObject(Guid userId, ITraining trainableObject);
        void UpdateSiteStatusCloseStateCache(OverrideState state);
        void OpenSite();
        bool CanUserOpenCloseSite(Guid userId);
    }
}
