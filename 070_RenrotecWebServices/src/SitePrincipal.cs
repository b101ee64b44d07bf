/*
 * Answers role checks for a site user from the site's open/close override state. When manual
 * open/close is disabled, every role is granted. In an override state, only AllowUserOpenClose can
 * pass, and only for users the admin manager permits. Outside override states, every role is
 * granted.
 */
using System;
using System.Security.Principal;
using Renrotec.AdminManagement;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.DTO;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DrawerManagement;
using log4net;
using System.Reflection;

namespace Renrotec.WebServices
{
    class SitePrincipal : IPrincipal
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private IAdminManager _adminManager;
        public SitePrincipal(Guid userId)
        {
            // Resolved from the Unity container once per principal. If it is null, IsInRole denies
            // every role whenever manual open/close is enabled.
            _adminManager = UnityDependencyResolver.Resolve<IAdminManager>(UnityDependencyResolver.Container);
            Identity = new GenericIdentity(userId.ToString());
        }

        public bool IsInRole(string role)
        {
            if (!Common.Utils.ServerSystemSetting.IsAllowManualOpenCloseEnabled)
                return true;
            if (_adminManager == null)
                return false;

            CacheManager cache = CacheManager.Instance;

            if (cache.SiteOpenState.CacheData == OverrideState.OpenOverrideClosed || cache.SiteOpenState.CacheData == OverrideState.CloseOverrideOpened)
            {
                if (role == "AllowUserOpenClose")
                {
                    //Check if the user is allowed to open the store
                    string userId = Identity.Name;
                    // The identity name is the user GUID string set in the constructor, parsed
                    // back here to look up the cached user.
                    var user = cache.Users.Find(f => f.UserId == Guid.Parse(userId));
                    return _adminManager.CanUserOpenCloseSite(user.UserId);
                }

                Log.Info("Denying access because the site is closed.");
                return false;
            }

            return true;
        }

        public IIdentity Identity { get; private set; }
    }
}
