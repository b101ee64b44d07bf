/*
 * Checks whether a URL answers by making one request with the given timeout and reading the whole
 * response body; IsServiceAvailable only forwards to MakeWebRequest.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    internal sealed class WebUtility
    {
        private static readonly ILog Log = LogManager.GetLogger("PayMover");

        public static bool IsServiceAvailable(string url, TimeSpan timeout)
        {
            return MakeWebRequest(url, timeout);
        }

        private static bool MakeWebRequest(string url, TimeSpan timeout)
        {
            bool result = false;

            try
            {
                Log.DebugFormat("Making Web Request to : {0}", url);
                var request = WebRequest.Create(url);
                // The cast truncates to whole milliseconds, so a five-second TimeSpan becomes
                // 5000.
                request.Timeout = (int)timeout.TotalMilliseconds;

                using (Stream stream = request.GetResponse().GetResponseStream())
                {
                    if (stream != null)
                    {
                        // Only a body of at least one character counts as available; an empty body
                        // gives false even though the request worked.
                        var count = new StreamReader(stream).ReadToEnd().Count();
                        if (count > 0)
                        {
                            result = true;
                        }
                    }
                }

                Log.DebugFormat("Web Request to {0} succeded", url);
            }
            catch (Exception x)
            {
                // Any failure, such as a timeout or an HTTP error status raised as WebException,
                // is logged and reported as false.
                Log.ErrorFormat("WebRequest to {0} failed, Error= {1}", url, x.Message);
                result = false;
            }

            return result;
        }
    }
}
