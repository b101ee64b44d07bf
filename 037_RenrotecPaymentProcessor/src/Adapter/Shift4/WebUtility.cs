/*
 * Probes a URL to decide whether the service is reachable. It returns true only when a response
 * arrives within the timeout and its body is not empty; any exception is logged and gives false.
 * Before the probe it rewrites the process-wide ServicePointManager protocol setting when that
 * setting is exactly Ssl3 plus Tls.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    internal sealed class WebUtility
    {
        private static readonly ILog Log = LogManager.GetLogger("Shift4");

        public static bool IsServiceAvailable(string url, TimeSpan timeout)
        {
            return MakeWebRequest(url, timeout);
        }

        private static bool MakeWebRequest(string url, TimeSpan timeout)
        {
            bool isOnline = false;
            try
            {
                if (ServicePointManager.SecurityProtocol == (SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls))
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }

                Log.DebugFormat("Making Web Request to : {0}", url);
                // create Request
                WebRequest webRequest = WebRequest.Create(url);
                // Converted to whole milliseconds by the int cast, so 30 seconds becomes 30000.
                webRequest.Timeout = (int)timeout.TotalMilliseconds;

                using (Stream stream = webRequest.GetResponse().GetResponseStream())
                {
                    // A successful reply with an empty body still counts as offline. An HTTP error
                    // status makes GetResponse throw a WebException, which the catch below turns
                    // into false.
                    if (stream != null && new StreamReader(stream).ReadToEnd().Count() > 0)
                        isOnline = true;
                }
                Log.DebugFormat("Web Request to {0} succeded", url);
            }
            catch (Exception exception)
            {
                Log.ErrorFormat("WebRequest to {0} failed, Error= {1}", url, exception.Message);
                isOnline = false;
            }

            return isOnline;
        }
    }
}
