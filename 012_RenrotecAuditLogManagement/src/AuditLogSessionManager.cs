/*
 * Hooks into the global Audit.NET configuration so that every audit scope records the caller's
 * user id, user name and site, and every inserted event without an exception is parsed and queued.
 * The constructor registers both hooks. The user id comes from a request header when a web
 * operation context carries it, otherwise from a matching element in the WCF request message.
 */
namespace Renrotec.AuditLogManagement
{
	using System;
	using System.Linq;
	using System.ServiceModel;
	using System.ServiceModel.Web;
	using System.Xml.Linq;
	using Audit.Core;
	using Renrotec.CacheManagement;
	using Renrotec.DAL;
	using Renrotec.DAL.DTO.Audit;
	using Renrotec.FileUpdateQueue;

    /// <summary>
    /// Audit log session manager implementation to handle audit log data.
    /// </summary>
    public class AuditLogSessionManager
    {
		private const string NSOE_USERID_HEADER = "X-NSOE-UserId";
		private readonly ICacheManager _cacheManager;

		public AuditLogSessionManager(ICacheManager cacheManager)
        {
			if (cacheManager == null)
			{
				throw new ArgumentNullException(nameof(cacheManager));
			}

			this._cacheManager = cacheManager;
			// The custom action is registered globally, so it runs for scopes created anywhere
			// after construction.
			Configuration.AddCustomAction(ActionType.OnScopeCreated, scope =>
			{
				var userId = this.GetUserId();
				scope.SetCustomField("UserId", userId);
				// UserName is null when no cached user matches, including the Guid.Empty fallback.
				scope.SetCustomField("UserName", this._cacheManager.Users.Where(u =>
					u.UserId == userId).FirstOrDefault()?.FullName);
				scope.SetCustomField("SiteId", $"{this._cacheManager.CurrentSite.SiteId}");
			});
			Configuration.Setup().
				UseDynamicProvider(config =>
				{
					config.OnInsert(ev =>
					{
						this.PerformAction(ev);
					});
				});
        }

		private void PerformAction(AuditEvent ev)
		{
			var environment = ev.Environment;
			// Events carrying an exception are never queued.
			if (environment.Exception == null)
			{
				var statusList = Guid.NewGuid();
				AuditLogSession dataset =
						new AuditLogSessionInterpreter().ParseData(statusList, ev.ToJson());
				AuditLogSessionQueue.Instance.AddItem(statusList, dataset);
			}
		}

		private Guid GetUserId()
		{
			var userId = Guid.Empty;

			if (HasValidHeaders)
			{
				var request = WebOperationContext.Current.IncomingRequest;
				// A missing or malformed header value leaves userId as Guid.Empty.
				Guid.TryParse(request.Headers[NSOE_USERID_HEADER], out userId);
			}
			else
			{
				try
				{
					var message = XElement.Parse(OperationContext.Current.RequestContext.RequestMessage.ToString());
					// "X-NSOE-UserId" yields "userid", compared against lowercased element local
					// names.
					var paramName = NSOE_USERID_HEADER.Split('-').Last().ToLower();
					var element = message.Descendants().FirstOrDefault(e => e.Name.LocalName.ToLower() == paramName);
					if (element != null)
					{
						Guid.TryParse(element.Value, out userId);
					}
				}
				catch (Exception ex)
				{
					// On parse failure the method returns Guid.Empty.
					Log.ErrorFormat("Unable to parse OperationContext.Current.RequestContext.RequestMessage >> {0}", ex.Message);
				}
			}

			return userId;
		}

		/// <summary>
		/// False without a web context or header, which selects the message-body path.
		/// </summary>
		private static bool HasValidHeaders => WebOperationContext.Current?.IncomingRequest?.Headers.AllKeys.Contains(NSOE_USERID_HEADER) == true;

		/// <summary>
		/// Gets the log.
		/// </summary>
		/// <value>The log.</value>
		protected static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
