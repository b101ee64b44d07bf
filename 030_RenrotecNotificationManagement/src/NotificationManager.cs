/*
 * Sends a notification to a remote push API over HTTP and reports the response status. On each
 * call it reads the base URI and the bearer token from the cached system settings, posts the
 * notification as JSON to the "notification" resource under "/api/", and returns the status code
 * as text.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Renrotec.CacheManagement;
using Renrotec.NotificationManagement.Interface;
using Renrotec.NotificationManagement.Models;
using log4net;
using RestSharp;

namespace Renrotec.NotificationManagement
{
    public class NotificationManager : INotificationManager
    {
        private readonly ICacheManager _cacheManager;

        #region Private variables & Global Declarations

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Constructor
        public NotificationManager(ICacheManager cacheManager)
        {
            // Rejecting null here lets the push method dereference _cacheManager without checks.
            if (cacheManager == null)
                throw new ArgumentNullException(nameof(cacheManager));
            _cacheManager = cacheManager;
        }
        #endregion

        public async Task<string> PushNotificationsWithCheck(Models.Notification notification)
        {
            Log.DebugFormat("PushNotificationsWithCheck called.");

            //push the notification using API messaging via URI endpoint
            var pushNotificationURL = _cacheManager.CALSAVOJson.CacheData.SystemSettings.FirstOrDefault(o => o.Name == "AzurePushAPIBaseURI")?.Value + "/api/";
            var bearerToken = _cacheManager.CALSAVOJson.CacheData.SystemSettings.FirstOrDefault(o => o.Name == "OEMobileManagerToken")?.Value;
            IRestClient client = new RestClient(new Uri(pushNotificationURL).ToString());
            IRestRequest request = new RestRequest("notification", Method.POST);
            request.AddHeader("Authorization", "Bearer " + bearerToken);
            request.AddHeader("Content-Type", "application/json; charset=utf-8");
            request.RequestFormat = DataFormat.Json;
            request.AddBody(notification);
            var response = client.Execute(request);
            var statusCode = response.StatusCode;
            // The enum name is returned, such as "OK" or "Unauthorized", not the numeric code.
            return statusCode.ToString();

        }
    }
}
