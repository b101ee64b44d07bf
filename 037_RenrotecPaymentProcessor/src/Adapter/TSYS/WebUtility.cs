namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    using log4net;
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;

    /// <summary>
    /// The ping util used to check if the TransIT http endpoint is reachable.
    /// The reason this sits here and not in renrotec common is because this might be transit specific.
    /// </summary>
    sealed internal class WebUtility
	{
        /// <summary>
        /// The TrasnIT logger.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("TSYS");

        /// <summary>
        /// Is the TransIT service reachable.
        /// </summary>
        public static bool IsServiceAvailable(string url, TimeSpan timeout)
        {
            return MakeWebRequest(url, timeout);
        }

        /// <summary>
        /// Make a test web request to the TransIT http gateway. The service counts as reachable
        /// when the request returns a non-empty response.
        /// </summary>
        private static bool MakeWebRequest(string url, TimeSpan timeout)
        {
            var result = false;

            try
            {
                // Only the exact Ssl3|Tls default is replaced; any other protocol set the host has
                // chosen is left untouched. The change is process-wide and affects every later
                // request through ServicePointManager.
                if (ServicePointManager.SecurityProtocol == (SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls))
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }

                Log.DebugFormat("Making Web Request to : {0}", url);
                var request = WebRequest.Create(url);
                // Timeout is in whole milliseconds, so fractions are cut off and a span beyond int
                // range overflows the cast.
                request.Timeout = (int)timeout.TotalMilliseconds;

                // An HTTP error status makes GetResponse throw, so it ends in the catch and
                // reports unreachable rather than reaching the empty check.
                using (var stream = request.GetResponse().GetResponseStream())
                {                    
                    if (stream != null)
                    {
                        var results = new StreamReader(stream).ReadToEnd();
                        // A reply with an empty body counts as unreachable even though the request
                        // itself succeeded.
                        if (results.Count() > 0)
                        {
                            result = true;
                        }
                    }
                }

                // This line is also logged when the body was empty and the result is false.
                Log.DebugFormat("Web Request to {0} succeded", url);
            }
            catch (Exception ex)
            {
                // Every failure, including a bad url or a timeout, is swallowed here and reported
                // as unreachable.
                Log.ErrorFormat("WebRequest to {0} failed, Error= {1}", url, ex.Message);
                result = false;
            }

            return result;
        }
    }
}
