/*
 * Posts a request XML string to the TSYS endpoint over HTTP and turns the reply body into a
 * key/value dictionary. The async and synchronous entry points repeat the same steps. Each adjusts
 * the TLS setting, writes the ASCII body and reads the reply only on HTTP 200. ParseResponse then
 * parses the XML through XMLHelper, adds a creation time and logs the data. Only the async path
 * logs the raw request and response text, and only when an application setting enables it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    internal static class TSYSProcessor
    {
        public static async Task<Dictionary<string, string>> ProcessCreditTransactionViaWebServiceAsync(string request, string webServiceUrl)
        {
            // The TLS upgrade happens only when the process-wide value is exactly SSL3 combined
            // with TLS 1.0; any other configured value is left untouched. ServicePointManager is
            // global, so the change affects every later connection in the process.
            if (ServicePointManager.SecurityProtocol == (SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }

            Log.DebugFormat("Calling CreditTransactionAsync. Url = {0}", webServiceUrl);

            var httpWebRequest = WebRequest.Create(webServiceUrl);
            httpWebRequest.ContentType = "text/xml";
            httpWebRequest.Method = "POST";
            httpWebRequest.Timeout = 30000;
            // The character count is used as the byte count; this holds because ASCIIEncoding
            // emits one byte per character in StrToByteArray.
            httpWebRequest.ContentLength = request.Length;

            var writeStream = httpWebRequest.GetRequestStream();
            writeStream.Write(StrToByteArray(request), 0, request.Length);

            writeStream.Close();

            var response = "";

            var webResponse = await httpWebRequest.GetResponseAsync();
            var httpResponse = (HttpWebResponse)webResponse;
            // On any other status the body stays an empty string and is still passed to
            // ParseResponse.
            if (httpResponse.StatusCode == HttpStatusCode.OK)
            {
                var readStream = httpResponse.GetResponseStream();
                var streamReader = new StreamReader(readStream, Encoding.ASCII);
                
                response = streamReader.ReadToEnd();
                streamReader.Close();
                readStream.Close();
            }

            httpResponse.Close();

            // The creation time is the local clock after the reply has been fully read, not when
            // the request was sent.
            var timeStampCreated = DateTime.Now;
            // Full request and response bodies go to the debug log only when this
            // ApplicationSettings flag is on.
            if (ApplicationSettings.SendHeartLandRequestToFile)
            {
                Log.DebugFormat("Request to TSYS = {0}", request);
                Log.DebugFormat("Response from TSYS = {0}", response);
            }
            return ParseResponse(response, timeStampCreated);
        }

        /// <summary>
        /// Synchronous twin of the async method with the same TLS, timeout and encoding handling,
        /// but without the request/response debug logging.
        /// </summary>
        public static Dictionary<string, string> ProcessCreditTransactionViaWebService(string request, string webServiceUrl)
        {
            if (ServicePointManager.SecurityProtocol == (SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }

            Log.DebugFormat("Calling CreditTransactionAsync. Url = {0}", webServiceUrl);

            var httpWebRequest = WebRequest.Create(webServiceUrl);
            httpWebRequest.ContentType = "text/xml";
            httpWebRequest.Method = "POST";
            httpWebRequest.Timeout = 30000;
            httpWebRequest.ContentLength = request.Length;

            var writeStream = httpWebRequest.GetRequestStream();
            writeStream.Write(StrToByteArray(request), 0, request.Length);

            writeStream.Close();

            var response = "";

            var webResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            if (webResponse.StatusCode == HttpStatusCode.OK)
            {
                var readStream = webResponse.GetResponseStream();
                var streamReader = new StreamReader(readStream, Encoding.ASCII);

                response = streamReader.ReadToEnd();
                streamReader.Close();
                readStream.Close();
            }

            webResponse.Close();

            var timeStampCreated = DateTime.Now;
            return ParseResponse(response, timeStampCreated);
        }

        /// <summary>
        /// Adds "TimeStampCreated" using the invariant "MM/dd/yyyy HH:mm:ss" form, which
        /// TSYSResponse later reads into its property of the same name. Dictionary.Add throws if
        /// the parsed XML already produced that key.
        /// </summary>
        private static Dictionary<string, string> ParseResponse(string xmlResponse, DateTime timeStampCreated)
        {
            var responseDictionary = XMLHelper.ParseXMLResponse(xmlResponse);

            responseDictionary.Add("TimeStampCreated", timeStampCreated.ToString(CultureInfo.InvariantCulture));

            Logging.WriteLogResponseData(responseDictionary); // Log the response string returned msg from Payment Server

            return responseDictionary;
        }

        /// <summary>
        /// ASCII encoding; characters outside the ASCII range are replaced rather than rejected.
        /// </summary>
        public static byte[] StrToByteArray(string str)
        {
            var encoding = new ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        private static readonly ILog Log = LogManager.GetLogger("TSYS");
    }
}
