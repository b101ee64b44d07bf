/*
 * Probes whether a URL answers with a non-empty body within a timeout, logging to the "Heartland"
 * logger and turning any exception into false. It may first rewrite the process-wide
 * ServicePointManager.SecurityProtocol, which changes the TLS settings for every later connection
 * in the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Heartland
{
    internal sealed class WebUtility
    {
        private static readonly ILog Log = LogManager.GetLogger("Heartland");
        public static bool IsServiceAvailable(string url, TimeSpan timeout)
        {
            return WebUtility.MakeWebRequest(url, timeout);
        }
        private static bool MakeWebRequest(string url, TimeSpan timeout)
        {
            bool flag = false;
            try
            {
                // Only the exact Ssl3|Tls combination is replaced; any other setting, even one
                // that already includes Tls12, is kept.
                if (ServicePointManager.SecurityProtocol == (SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls))
                {
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
                }
                Renrotec.PaymentProcessor.Adapter.Heartland.WebUtility.Log.DebugFormat("Making Web Request to : {0}", url);
                WebRequest request = WebRequest.Create(url);
                // Whole milliseconds: a 15-second TimeSpan becomes 15000.
                request.Timeout = (int)timeout.TotalMilliseconds;
                using (Stream responseStream = request.GetResponse().GetResponseStream())
                {
                    // An empty body leaves the result false, though the success line below is
                    // still logged.
                    if (responseStream != null && new StreamReader(responseStream).ReadToEnd().Count<char>() > 0)
                    {
                        flag = true;
                    }
                }
                Renrotec.PaymentProcessor.Adapter.Heartland.WebUtility.Log.DebugFormat("Web Request to {0} succeded", url);
            }
            catch (Exception exception)
            {
                // Timeouts and errors raised by GetResponse end here; only the message is logged.
                Renrotec.PaymentProcessor.Adapter.Heartland.WebUtility.Log.ErrorFormat("WebRequest to {0} failed, Error= {1}", url, exception.Message);
                flag = false;
            }
            return flag;
        }
    }
}
