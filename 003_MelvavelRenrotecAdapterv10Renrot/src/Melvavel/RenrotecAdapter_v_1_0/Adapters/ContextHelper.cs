/*
 * Reads site and feature-toggle data through one MelvavelContext, built by the parameterless
 * constructor or passed in. A site id resolves to its account id; a feature is enabled when its
 * global toggle is on or, if that toggle exists but is off, when the account has its own row for
 * it.
 */
using System;
using System.Linq;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using log4net;
using System.Reflection;
using MELVAVEL.Common;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    class ContextHelper
    {
        protected readonly static ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected MelvavelContext _context;

        public ContextHelper()
        {
            _context = new MelvavelContext();
        }

        public ContextHelper(MelvavelContext context)
        {
            _context = context;
        }

        public Guid GetAccountIdFromSiteId(Guid siteId)
        {
            var site = _context.Sites.FirstOrDefault(s => s.SiteId == siteId);

            if (site == null)
            {
                Log.ErrorFormat("Invalid siteId specified {0}.", siteId);
                // An unknown siteId is logged, then thrown as NullReferenceException instead of
                // returning a default id.
                throw new NullReferenceException(string.Format("Invalid siteId specified {0}.", siteId));
            }

            return site.AccountId;
        }

        public bool IsFeatureToggleEnabled(Guid accountId, Feature toggle)
        {
            // Codes compare as ints; with no toggle row the result is false and no account row is
            // checked.
            var featureToggle = _context.FeatureToggles.FirstOrDefault(ft => (int)ft.FeatureCode == (int)toggle);

            var isEnabled = featureToggle != null && featureToggle.Enabled;

            if (featureToggle != null && !isEnabled)
            {
                // Any matching account row enables the feature; its other fields are not read.
                isEnabled = _context.AccountFeatureToggles.FirstOrDefault(aft => aft.FeatureToggleId == featureToggle.FeatureToggleId && aft.AccountId == accountId) != null;
            }

            return isEnabled;
        }
    }
}
