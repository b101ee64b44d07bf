/*
 * Holds an authentication result: the access token, the user's identity, and the sites the user
 * may access.
 */
using System;

namespace Renrotec.NotificationManagement.Models
{
    public class AuthenticationResponse
    {
        public string AccessToken { get; set; }
        public AllowedSite[] AllowedSites { get; set; }
        public string FullName { get; set; }
        public bool IsAuthenticated { get; set; }
        /// <summary>
        /// Nullable, so a response can carry no user identifier.
        /// </summary>
        public Guid? UserId { get; set; }
        public string UserName { get; set; }
    }
}
