/*
 * Checks whether a URL answers by sending a web request with a timeout, returning true only when a
 * non-empty response body comes back. Any exception, such as a timeout or an HTTP error status, is
 * logged and turns into false.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    internal sealed class WebUtility
    {
        private static readonly ILog Log = LogManager.GetLogger("Magensa");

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

                WebRequest request = WebRequest.Create(url);
                // The timeout is given in milliseconds, so 30 seconds becomes 30000, and the int
                // cast drops any fraction.
                request.Timeout = (int)timeout.TotalMilliseconds;

                using (Stream stream = request.GetResponse().GetResponseStream())
                {
                    // The whole body is read only to count its characters, so an empty body leaves
                    // result false without any error.
                    if (null != stream && new StreamReader(stream).ReadToEnd().Count() > 0)
                    {
                        result = true;
                    }
                }

                Log.DebugFormat("Web Request to {0} succeded", url);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("WebRequest to {0} failed, Error= {1}", url, ex.Message);
                result = false;
            }

            return result;
        }
    }
}
