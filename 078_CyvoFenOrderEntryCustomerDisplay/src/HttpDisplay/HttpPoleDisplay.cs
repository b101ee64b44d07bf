/*
 * Sends text to a pole display over HTTP. The constructor builds a target URL from the device
 * record, and every text update, including a clear, becomes a POST whose body is the text.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Renrotec.DAL;

namespace CyvoFen.OrderEntry.CustomerDisplay.HttpDisplay
{
    class HttpPoleDisplay : PoleDisplayBase, ICustomerDisplay
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        private readonly string _url;

        public HttpPoleDisplay(Renrotec.DAL.CustomerDisplay dto)
        {
            var uri = new UriBuilder(dto.IpAddress);
            // A null or zero ComPort keeps the port from IpAddress, or the scheme default. Any
            // other value replaces it; for example, ComPort 8080 sends every POST to port 8080.
            if (dto.ComPort != null && dto.ComPort != 0)
            {
                uri.Port = dto.ComPort.Value;
            }

            _url = uri.ToString();
        }

        public override void ClearScreen()
        {
            // Clearing posts a single space on a pool thread, so the caller does not wait for the
            // HTTP round trip.
            Task.Run(async () => await DisplayText(" "));
        }

        public override async Task DisplayText(string text)
        {
            Log.Debug(text);

            var request = WebRequest.Create(_url);
            request.Method = "POST";
            request.ContentType = "plain/text";

            using (var stream = request.GetRequestStream())
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(text);
                }
            }

            // Fetching and disposing the response completes the request and releases the
            // connection. The response body is ignored.
            request.GetResponse().Dispose();
        }

        public int GetDeviceType()
        {
            return 4;
        }
    }
}
