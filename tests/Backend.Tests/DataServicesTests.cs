/*
 * Tests the data-service bridges, text messaging and the jukebox client against local fakes. These
 * are a WCF host for the cloud labor endpoint, an unused port for an unreachable cloud, a Twilio
 * HTTP client that captures requests, and an HttpListener that plays the jukebox API. Settings
 * reach the code under test only through LoadSettings, which passes a built SystemSetting to
 * SystemSettings.Instance by reflection. Each test therefore loads the subsystem it needs before
 * it builds the object under test. FreePort supplies the port for every local endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DataService.Bridge.CashoutSession;
using Renrotec.DataService.Bridge.CommandWebBridge.Services;
using Renrotec.DataService.Bridge.TimecardSession;
using Renrotec.DataService.ServiceBus.Data.Cashout;
using Renrotec.DataService.ServiceBus.Data.Labor;
using Renrotec.JukeboxManagement;
using Unity;
using Renrotec.TextMessagingManagement;
using Renrotec.TextMessagingManagement.Model;
using Twilio;
using Twilio.Clients;
using Xunit;

namespace Backend.Tests
{
    public class DataServicesTests
    {
        /// <summary>
        /// Port 0 makes the operating system choose an unused loopback port; the listener is
        /// stopped right after its port is read.
        /// </summary>
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Builds one subsystem whose Setting entries are named after their keys. It then calls the
        /// non-public SetSystemSettingForTest on the singleton, so this method needs that member to
        /// exist with this exact name.
        /// </summary>
        internal static void LoadSettings(string subsystem, Dictionary<string, string> settings)
        {
            var systemSetting = new SystemSetting();
            systemSetting.Subsystems.Add(subsystem, new SubsystemSetting
            {
                Name = subsystem,
                Settings = settings.ToDictionary(p => p.Key, p => new Setting { Name = p.Key, Value = p.Value })
            });
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { systemSetting });
        }

        /// <summary>The cloud data handler's labor endpoint, as the bridge reaches it.</summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class CloudLaborService : ILaborService
        {
            /// <summary>
            /// Every command the bridge delivers is added here, and Arrived is set after each one,
            /// so the test can wait on delivery instead of sleeping.
            /// </summary>
            public readonly List<PunchCommand> Received = new List<PunchCommand>();
            public readonly System.Threading.ManualResetEventSlim Arrived = new System.Threading.ManualResetEventSlim();

            public void SendPunchCommand(PunchCommand command)
            {
                Received.Add(command);
                Arrived.Set();
            }
        }

        [Fact]
        public void Timecard_SentOverTheDataBridge_ReachesTheCloudLaborService()
        {
            // The bridge is pointed at this URL, while the host listens at the URL plus "Labor".
            // The test passes only if the bridge finds the labor endpoint under the configured
            // data handler address.
            var baseUrl = "http://localhost:" + FreePort() + "/DataHandler";
            LoadSettings("DataService", new Dictionary<string, string> { { "DataHandlerServiceUrl", baseUrl } });
            var cloud = new CloudLaborService();
            // WCF requires InstanceContextMode.Single to host a given instance, hence the
            // attribute on CloudLaborService.
            var host = new ServiceHost(cloud, new Uri(baseUrl));
            host.AddServiceEndpoint(typeof(ILaborService), new WSHttpBinding(SecurityMode.None), "Labor");
            // Mono's ServiceHost.Open leaves a TransactionScope current on the opening thread: open it on a thread of its own.
            var opener = new System.Threading.Thread(host.Open);
            opener.Start();
            // Join makes sure the host is open before the bridge sends its command.
            opener.Join();
            try
            {
                var command = new LaborDataCommand { SiteId = Guid.NewGuid(), Data = "H4sIAAAA", DataSchemaVersion = 2 };

                new TimecardService().Handle(command);

                // The wait is bounded at 10 seconds; on timeout Wait returns false and the assert
                // fails rather than hanging.
                Assert.True(cloud.Arrived.Wait(10000));
                var punch = Assert.Single(cloud.Received);
                // The punch must keep the command's id, site, data string and schema version
                // unchanged.
                Assert.Equal(command.CommandId, punch.CommandId);
                Assert.Equal(command.SiteId, punch.SiteId);
                Assert.Equal("H4sIAAAA", punch.Data);
                Assert.Equal(2, punch.DataSchemaVersion);
            }
            finally
            {
                // Runs even when an assert fails, so the host releases the port.
                host.Close();
            }
        }

        [Fact]
        public void Cashout_WhenTheCloudIsDown_FailsSoTheQueuedCommandIsKept()
        {
            // Nothing listens on this port, so the call to the cloud cannot connect.
            LoadSettings("DataService", new Dictionary<string, string> { { "DataHandlerServiceUrl", "http://localhost:" + FreePort() + "/DataHandler" } });
            var command = new CashoutDataCommand(DateTime.Today, "H4sIAAAA", Guid.NewGuid(), Guid.NewGuid()) { DataSchemaVersion = 1 };

            // Any exception type passes; what matters is that Handle throws instead of swallowing
            // the failure.
            Assert.ThrowsAny<Exception>(() => new CashoutService().Handle(command));
        }

        /// <summary>Takes the request Twilio's client would send and answers as the provider does.</summary>
        private class CapturingTwilioHttpClient : Twilio.Http.HttpClient
        {
            public readonly List<Twilio.Http.Request> Requests = new List<Twilio.Http.Request>();
            /// <summary>
            /// Created produces a queued-message body; any other status produces an error body with
            /// code 400.
            /// </summary>
            public HttpStatusCode Status = HttpStatusCode.Created;

            public override Twilio.Http.Response MakeRequest(Twilio.Http.Request request)
            {
                Requests.Add(request);
                var body = Status == HttpStatusCode.Created
                    ? "{\"sid\":\"SM0001\",\"status\":\"queued\"}"
                    : "{\"code\":21211,\"message\":\"The 'To' number is not a valid phone number.\",\"status\":400}";
                return new Twilio.Http.Response(Status, body);
            }

            public override Task<Twilio.Http.Response> MakeRequestAsync(Twilio.Http.Request request)
            {
                // The async path reuses MakeRequest, so requests made either way are recorded.
                return Task.FromResult(MakeRequest(request));
            }
        }

        /// <summary>
        /// Loads the Payment settings the manager reads in Initialize and routes the Twilio
        /// library's static client through the capturing client, so no request leaves the process.
        /// </summary>
        private static CapturingTwilioHttpClient SetUpTwilio()
        {
            LoadSettings("Payment", new Dictionary<string, string>
            {
                { "Twilio.AccountSID", "AC0001" }, { "Twilio.AuthToken", "token" }, { "Twilio.PhoneFrom", "+15550001111" }
            });
            var http = new CapturingTwilioHttpClient();
            TwilioClient.Init("AC0001", "token");
            TwilioClient.SetRestClient(new TwilioRestClient("AC0001", "token", httpClient: http));
            return http;
        }

        [Fact]
        public void TextMessage_IsBuiltForTheSmsProvider_FromTheConfiguredSender()
        {
            var http = SetUpTwilio();
            var manager = new TextMessagingManager(SMSProviderFactory.GetSMSService(SMSProviderFactory.SMSProvider.Twilio));
            manager.Initialize();

            // A single send should produce exactly one POST to the account's Messages.json
            // resource, with the form fields checked below.
            Assert.True(manager.SendTextMessage(new SendMessageRequest("+15552223333", "Pay your check: http://pay/1")));

            var request = Assert.Single(http.Requests);
            Assert.EndsWith("/Accounts/AC0001/Messages.json", request.ConstructUrl().AbsolutePath);
            var form = request.PostParams.ToDictionary(p => p.Key, p => p.Value);
            Assert.Equal("+15552223333", form["To"]);
            // The sender comes from the Twilio.PhoneFrom setting, not from the request.
            Assert.Equal("+15550001111", form["From"]);
            Assert.Equal("Pay your check: http://pay/1", form["Body"]);
        }

        [Fact]
        public void TextMessage_RejectedByTheProvider_ReturnsFalse()
        {
            var http = SetUpTwilio();
            // With this status the capturing client returns the error body, and SendTextMessage is
            // expected to report false rather than throw.
            http.Status = HttpStatusCode.BadRequest;
            var manager = new TextMessagingManager(SMSProviderFactory.GetSMSService(SMSProviderFactory.SMSProvider.Twilio));
            manager.Initialize();

            Assert.False(manager.SendTextMessage(new SendMessageRequest("123", "hello")));
        }

        [Fact]
        public void TextMessage_UnsupportedProvider_Throws()
        {
            var manager = new TextMessagingManager(SMSProviderFactory.GetSMSService(SMSProviderFactory.SMSProvider.Unsupported));

            // Getting the service for an unsupported provider succeeds; the NotSupportedException
            // comes only from Initialize.
            Assert.Throws<NotSupportedException>(() => manager.Initialize());
        }
        private class JukeboxSettings : IJukeboxConfiguration
        {
            public bool IsEnabled { get; set; }
            public Uri iJukeboxHostUrl { get; set; }
            public Uri iJukeboxPlayerUrl { get; set; }
            public string iJukeboxHostId { get; set; }
            public string iJukeboxApiKey { get; set; }
        }

        /// <summary>
        /// Each call builds a fresh container that has every registration except the jukebox
        /// configuration, then registers the given settings, so the resolved host reads exactly
        /// those values.
        /// </summary>
        private static IJukeboxHost Jukebox(IJukeboxConfiguration settings)
        {
            var container = new UnityContainer();
            UnityConfiguration.ConfigureWithoutJukeboxConfiguration(container);
            container.RegisterInstance(settings);
            return container.Resolve<IJukeboxHost>();
        }

        [Fact]
        public void JukeboxSearch_AsksTheJukeboxApiForRequestableTracks()
        {
            var port = FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://localhost:" + port + "/");
                listener.Start();
                Uri asked = null;
                // Serves exactly one request on a background task, records its URL and answers
                // with a catalog of one track.
                var serve = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    asked = context.Request.Url;
                    var body = Encoding.UTF8.GetBytes("{\"response\":{\"status\":{\"code\":1},\"request_catalog\":[{\"track_id\":7,\"track_title\":\"Love Song\",\"artist_name\":\"The Band\"}]}}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                var client = Jukebox(new JukeboxSettings
                {
                    IsEnabled = true, iJukeboxHostUrl = new Uri("http://localhost:" + port + "/"), iJukeboxHostId = "venue1", iJukeboxApiKey = "key1"
                });

                // The first two arguments, 20 and 10, are expected to appear in the query as
                // limit=20,30, that is the first value and then the sum of both.
                var tracks = client.SearchTracksByTitle(20, 10, "love");

                // The wait makes sure that asked has been set by the serving task before the
                // asserts read it.
                serve.Wait(5000);
                var track = Assert.Single(tracks);
                Assert.Equal(7, track.TrackId);
                Assert.Equal("Love Song", track.TrackTitle);
                Assert.Equal("/venue1/catalog/requestable", asked.AbsolutePath);
                // The query is unescaped before splitting, so the comma in limit compares
                // literally whether or not it was percent-encoded.
                var query = Uri.UnescapeDataString(asked.Query).TrimStart('?').Split('&');
                Assert.Contains("apikey=key1", query);
                Assert.Contains("limit=20,30", query);
                Assert.Contains("search=love", query);
            }
        }

        [Fact]
        public void JukeboxSearch_WhenDisabled_Throws()
        {
            var client = Jukebox(new JukeboxSettings { IsEnabled = false });

            // With IsEnabled false the search throws before any request, so no listener is needed.
            Assert.Throws<InvalidOperationException>(() => client.SearchTracksByTitle(0, 10, "love"));
        }
    }
}
