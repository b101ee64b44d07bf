/*
 * Shows text on a PX7 terminal by POSTing it as plain text to the display path of an HTTP address.
 * That address is built once from the device record in the constructor. Each DisplayText call
 * opens its own request. ClearScreen sends a single space.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Renrotec.PricingEngine;

namespace CyvoFen.OrderEntry.CustomerDisplay.PX7
{
    /// <summary>
    /// The screen of a PX7 payment terminal (payment devices of type 3 and 4), reached over HTTP at
    /// the device's host and port; each text is POSTed to the terminal's display.
    /// </summary>
    internal class PX7Display : PoleDisplayBase, ICustomerDisplay
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IPricingManager _pricingManager;
        private readonly string _url;
        private readonly int _deviceType;

        public PX7Display(Renrotec.DAL.CustomerDisplay dto, IPricingManager pricingManager)
        {
            _pricingManager = pricingManager;
            _deviceType = dto.DeviceType;
            var uri = new UriBuilder(dto.IpAddress.StartsWith("http") ? dto.IpAddress : "http://" + dto.IpAddress);
            // A null or zero ComPort keeps the scheme's default port.
            if (dto.ComPort != null && dto.ComPort != 0)
            {
                uri.Port = dto.ComPort.Value;
            }
            uri.Path = "display";
            _url = uri.ToString();
        }

        public override void ClearScreen()
        {
            // Starts the request on the thread pool and returns at once, without waiting for the
            // terminal.
            Task.Run(async () => await DisplayText(" "));
        }

        public override async Task DisplayText(string text)
        {
            Log.Debug(text);

            var request = WebRequest.Create(_url);
            request.Method = "POST";
            request.ContentType = "text/plain";

            using (var stream = await request.GetRequestStreamAsync())
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(text);
                }
            }

            (await request.GetResponseAsync()).Dispose();
        }

        public int GetDeviceType()
        {
            return _deviceType;
        }
    }
}
