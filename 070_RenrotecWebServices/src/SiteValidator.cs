/*
 * Supplies a WCF user-name/password validator whose Validate override has an empty body. No
 * credential pair raises an exception, so authentication does not fail at this step.
 */
using System.IdentityModel.Selectors;
using System.Reactive.Disposables;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using Renrotec.AdminManagement;
using Renrotec.CacheManagement;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Roles;
using Renrotec.WebServices.ValidationHandlers;
using log4net;

namespace Renrotec.WebServices
{
    class SiteValidator : UserNamePasswordValidator
    {
        public override void Validate(string userName, string password)
        {
            // No. We don't do any validation here.
        }
    }
}
