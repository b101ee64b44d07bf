/*
 * Supplies a WCF authorization policy that, for web operations, puts a SitePrincipal built from
 * the current order-entry user id into the evaluation context. That principal then answers role
 * checks. Each instance gets a fresh GUID string as its Id.
 */
using System;
using System.IdentityModel.Claims;
using System.IdentityModel.Policy;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Security.Cryptography;
using System.Security.Principal;
using log4net;
using System.Reflection;

namespace Renrotec.WebServices
{
    class SiteAuthorizationPolicy : IAuthorizationPolicy
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SiteAuthorizationPolicy()
        {
            this.Id = Guid.NewGuid().ToString();
        }

        public bool Evaluate(EvaluationContext evaluationContext, ref object state)
        {
            object obj;
            // The principal is set only when a web operation context exists and the incoming
            // message carries an HTTP request property. Otherwise nothing is added.
            if (WebOperationContext.Current != null && OperationContext.Current.IncomingMessageProperties.TryGetValue(HttpRequestMessageProperty.Name, out obj))
            {
                evaluationContext.Properties["Principal"] = new SitePrincipal(OrderEntryInstanceContext.UserId);
            }

            // Returning true tells WCF this policy needs no further evaluation pass.
            return true;
        }

        public ClaimSet Issuer
        {
            get; private set;
        }

        public string Id
        {
            get;
            private set;
        }
    }
}
