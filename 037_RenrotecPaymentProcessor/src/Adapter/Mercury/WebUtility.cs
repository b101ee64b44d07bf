using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    internal sealed class WebUtility
    {
        /// <summary>
        /// One shared logger under the "Mercury" name for all reachability checks.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Mercury");
        /// <summary>
        /// Tests if the service is reachable, we use http webrequest to the Url, its assumed that the service will resolve the url
        /// not found as a response in some manner
        /// </summary>
        public static bool IsServiceAvailable(String url, TimeSpan timeout)
        {
            return MakeWebRequest(url, timeout);
        }

        /// <summary>
        /// private method  makes the webrequest; any failure is logged and reported as false.
        /// </summary>
        private static Boolean MakeWebRequest(String url, TimeSpan timeout)
        {
            bool result = false;
            try
            {
                Log.DebugFormat("Making Web Request to : {0}", url);
                var webRequest = WebRequest.Create(url);
                // Timeout is in whole milliseconds; 1.5 seconds becomes 1500, and a fraction of a
                // millisecond is dropped.
                webRequest.Timeout = (int)timeout.TotalMilliseconds;
                using (var responseStream = webRequest.GetResponse().GetResponseStream())
                {
                    if (responseStream != null)
                    {
                        // Only a reply with a non-empty body counts as available; an empty body
                        // leaves result false while still logging success.
                        if (new StreamReader(responseStream).ReadToEnd().Count() > 0)
                        {
                            result = true;
                        }

                        
                    }
                }
                // Logged whenever no exception was thrown, even if result stayed false.
                Log.DebugFormat("Web Request to {0} succeded",url);
            }
            catch (Exception exception)
            {
                // Any failure, including a timeout, DNS error or HTTP error status, is logged and
                // reported as unavailable rather than thrown.
                Log.ErrorFormat("WebRequest to {0} failed, Error= {1}", url,exception.Message);
                result = false;
            }

            return result;
        }
    }


    
}
