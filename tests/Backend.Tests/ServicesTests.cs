using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// What the back office points the running program at on this machine: an iJukebox host, a Fidelio FIAS
    /// interface and the cloud membership service. Started once, when the configured site is made.
    /// </summary>
    internal static class StandIns
    {
        internal static readonly JukeboxHost Jukebox = new JukeboxHost();
        internal static readonly PaymentsTests.FidelioInterface Fias = new PaymentsTests.FidelioInterface();
        internal static readonly MembershipTests.CloudMembership Membership = new MembershipTests.CloudMembership();
        /// <summary>
        /// Static initializers run in declaration order, so Membership already exists when
        /// OpenMembership hosts that same object.
        /// </summary>
        internal static readonly string MembershipUrl = OpenMembership();

        private static string OpenMembership()
        {
            // Binding to port 0 makes the OS pick a free port. The listener is stopped once the
            // port is read, so the service host can claim it.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/MembershipService3";
            probe.Stop();
            // The host is given an instance rather than a type, so every call lands on
            // StandIns.Membership, where tests read what was recorded.
            var host = new ServiceHost(Membership, new Uri(url));
            // An empty relative address puts the basic-HTTP endpoint at the base URL itself.
            host.AddServiceEndpoint(typeof(MembershipTests.IMembership), new BasicHttpBinding(), "");
            // Mono's ServiceHost.Open leaves a TransactionScope current on the opening thread: open it on a thread of its own.
            var opener = new Thread(host.Open);
            opener.Start();
            // Join blocks until Open returns, so the URL is handed out only once the service is
            // listening.
            opener.Join();
            return url;
        }

        /// <summary>
        /// An iJukebox host: takes track requests for its venue under its API key into its queue and lists the queue.
        /// </summary>
        internal sealed class JukeboxHost
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly List<int> _queue = new List<int>();

            /// <summary>
            /// A new key is made each run. A request whose apikey differs gets the status-code-0
            /// "Invalid API key" reply and does not touch the queue.
            /// </summary>
            public readonly string ApiKey = Guid.NewGuid().ToString("N");
            public readonly string Url;

            public JukeboxHost()
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                // The port is found the same way as in OpenMembership. The trailing slash is
                // required of an HttpListener prefix.
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // Serve runs on a pool thread, so the constructor returns as soon as the listener
                // is started.
                Task.Run(Serve);
            }

            /// <summary>
            /// Handles one request at a time: it checks the key, routes on the path, builds the
            /// JSON reply and writes it. When the listener stops, GetContextAsync throws and the
            /// loop ends.
            /// </summary>
            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); } catch { return; }
                    var query = context.Request.QueryString;
                    string reply;
                    lock (_queue)
                    {
                        if (query["apikey"] != ApiKey)
                            reply = "{\"response\":{\"status\":{\"code\":0,\"message\":\"Invalid API key\"}}}";
                        else if (context.Request.Url.AbsolutePath == "/venue1/request/create")
                        {
                            // Tracks are appended in arrival order and never removed, so queue_id
                            // is the new queue length: after two requests, a third gets 3.
                            _queue.Add(int.Parse(query["track_id"]));
                            reply = "{\"response\":{\"status\":{\"code\":1},\"queue_id\":" + _queue.Count + "}}";
                        }
                        else if (context.Request.Url.AbsolutePath == "/venue1/request/queue")
                            reply = "{\"response\":{\"status\":{\"code\":1},\"request_queue\":[" + string.Join(",", _queue.Take(int.Parse(query["limit"])).Select(t => "{\"track_id\":" + t + "}")) + "]}}";
                        else
                            reply = "{\"response\":{\"status\":{\"code\":0,\"message\":\"Unknown method\"}}}";
                    }
                    // The reply is written as UTF-8 JSON. Close sends it and ends the exchange.
                    var body = Encoding.UTF8.GetBytes(reply);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
        }
    }

    /// <summary>
    /// The offer, customer, PMS, gift card, jukebox, paid-out and team services of the running program, each doing
    /// its job through its JSON endpoint against the configured site and the stand-ins it points at.
    /// </summary>
    [Collection("RunningProgram")]
    public class RunningProgramServicesTests
    {
        private readonly RunningWebServices _program;
        /// <summary>
        /// Devices and users are named by ids of the configured site. The fragment has no braces,
        /// so callers wrap it together with their own fields.
        /// </summary>
        private readonly string _deviceAndUser = "\"deviceId\":\"" + ConfiguredSite.HandheldId + "\",\"userId\":\"" + ConfiguredSite.ManagerUserId + "\"";

        public RunningProgramServicesTests(RunningWebServices program)
        {
            _program = program;
            // xUnit builds a new instance per test, so this registration runs before every test.
            _program.Post("ConfigurationService", "RegisterDeviceById2", "{\"registrationId\":\"" + ConfiguredSite.HandheldRegistrationId + "\",\"diagnostics\":null}");
        }

        [Fact]
        public void OfferService_AnswersTheConfiguredOfferProvider()
        {
            // A plain GET with no body. The answer is JSON whose Name property is compared with
            // the configured provider.
            var body = new WebClient().DownloadString(_program.BaseAddress + "OfferService/json/GetOfferProvider");

            Assert.Equal(ConfiguredSite.OfferProvider, (string)JObject.Parse(body)["Name"]);
        }

        [Fact]
        public void PmsService_FindsTheGuestsOfARoomAtTheFidelioInterface()
        {
            // Each row holds five fields, with the room at index 3 and the card at index 4. Both
            // guests share room 21, so the lookup must return both cards, in the order they were
            // added.
            StandIns.Fias.Guests.Add(new[] { "801", "Ann", "Lee", "21", "C801" });
            StandIns.Fias.Guests.Add(new[] { "802", "Bo", "Lee", "21", "C802" });

            var (status, body) = _program.Post("PmsService", "GetResidentsByRoomNumber", "{\"roomNumber\":\"21\"}");

            Assert.Equal(200, status);
            // Assert.Equal on sequences compares order too, so C801 must come before C802.
            Assert.Equal(new[] { "C801", "C802" }, JObject.Parse(body)["GetResidentsByRoomNumberResult"].Select(r => (string)r["CardNumber"]));
        }

        /// <summary>A SOAP call of the service (a fault on /json comes back empty under Mono; SOAP carries it).</summary>
        private (HttpStatusCode Status, string Body) Soap(string service, string contract, string operation, string arguments)
        {
            // Builds a SOAP 1.1 envelope by string concatenation. The arguments are raw XML
            // dropped into the operation element, and the quoted SOAPAction joins the tempuri.org
            // namespace, the contract and the operation.
            var request = WebRequest.Create(_program.BaseAddress + service);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers["SOAPAction"] = "\"http://tempuri.org/" + contract + "/" + operation + "\"";
            using (var writer = new System.IO.StreamWriter(request.GetRequestStream()))
                writer.Write("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation + " xmlns=\"http://tempuri.org/\">" + arguments + "</" + operation + "></s:Body></s:Envelope>");
            try
            {
                // A success status returns here with the status and the whole body read.
                using (var response = (HttpWebResponse)request.GetResponse())
                    return (response.StatusCode, new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd());
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                // An error status raises WebException, but the filter unwraps its response, so a
                // 500 fault body still comes back for the test to read.
                return (response.StatusCode, new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd());
            }
        }

        [Fact]
        public void GiftCardService_AsksTheGatewayForTheBalance_AndPassesOnItsRefusalOfAnUnknownCard()
        {
            // The giftCard element declares prefix a for the data-contract namespace its
            // CardNumber and EnteredHow members belong to.
            var (status, body) = Soap("GiftCardService", "IGiftCardService", "GetCardInformation", "<deviceId>" + ConfiguredSite.HandheldId + "</deviceId><sessionId>" + Guid.Empty
                + "</sessionId><giftCard xmlns:a=\"http://schemas.datacontract.org/2004/07/Renrotec.DAL.DTO.DataCards.GiftCards\"><a:CardNumber>6006490000000001</a:CardNumber><a:EnteredHow>Manual</a:EnteredHow></giftCard><userId>"
                + ConfiguredSite.ManagerUserId + "</userId><languageId>" + Guid.Empty + "</languageId>");

            // A service fault arrives as HTTP 500 with a SOAP faultstring. The test expects the
            // Declined refusal to be passed through as that string.
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Contains(">Declined</faultstring>", body);
        }

        [Fact]
        public void JukeboxService_QueuesARequestedTrack()
        {
            // RequestTrack answers an empty JSON object. The listed queue must then be exactly
            // [17], which holds only while no other test queues tracks on the shared jukebox host.
            Assert.Equal((200, "{}"), _program.Post("JukeboxService", "RequestTrack", "{\"trackId\":17," + _deviceAndUser + "}"));

            var (status, body) = _program.Post("JukeboxService", "GetQueuedTracks", "{\"limit\":10," + _deviceAndUser + "}");

            Assert.Equal(200, status);
            Assert.Equal(new[] { 17 }, JObject.Parse(body)["GetQueuedTracksResult"].Select(t => (int)t["TrackId"]));
        }

        [Fact]
        public void MoneyManagementService_PrintsAPaidOutSlip_AndListsThePaidOutForTheBusinessDate()
        {
            var paidOut = "{\"paidOut\":{\"UserId\":\"" + ConfiguredSite.ManagerUserId + "\",\"Amount\":12.5,\"Notes\":\"Ice\"},\"locationId\":\"" + Guid.Empty + "\",\"languageId\":\"" + Guid.Empty + "\"," + _deviceAndUser + "}";
            // The capture runs inside PrintedOnTheCounter, and the text it returns must contain
            // the slip's PaidOut# marker.
            var slip = RunningProgramOrderTests.PrintedOnTheCounter(() => Assert.Equal((200, "{\"CapturePaidOutResult\":true}"), _program.Post("MoneyManagementService", "CapturePaidOut", paidOut)));
            Assert.Contains("PaidOut#", slip);
            // The epoch is sent in the JSON /Date(ms)/ form. The raw response body is spliced in
            // unchanged as the businessDate value, so it has to be a JSON literal.
            var businessDate = _program.Post("ConfigurationService", "GetServerBusinessDate", "{\"dateTime\":\"\\/Date(0)\\/\"}").Body;

            var (status, body) = _program.Post("MoneyManagementService", "GetPaidOutsForBusinessDate", "{\"businessDate\":" + businessDate + "}");

            Assert.Equal(200, status);
            // Other paid-outs of that date may be listed, but exactly one may carry the notes
            // "Ice", and its amount must read back as 12.5.
            var listed = Assert.Single(JObject.Parse(body)["GetPaidOutsForBusinessDateResult"], p => (string)p["Notes"] == "Ice");
            Assert.Equal(12.5m, (decimal)listed["Amount"]);
        }

        [Fact]
        public void TeamService_PutsAUserOnANewTeam()
        {
            var created = _program.Post("TeamService", "CreateTeam", "{" + _deviceAndUser + "}");
            Assert.Equal(200, created.Status);
            // The team service answers in XML, not JSON. Elements are matched by local name, so
            // namespaces do not matter.
            var number = XElement.Parse(created.Body).Descendants().First(e => e.Name.LocalName == "Number").Value;

            var assigned = _program.Post("TeamService", "AssignUsersToTeam", "{\"teamNumber\":" + number + ",\"userIds\":[\"" + ConfiguredSite.ManagerUserId + "\"]," + _deviceAndUser + "}");
            Assert.Equal(200, assigned.Status);

            var teams = XElement.Parse(_program.Post("TeamService", "GetAllTeams", "{" + _deviceAndUser + "}").Body);
            // Exactly one Team may have a direct Number child equal to the new number. Its
            // descendants must include the manager's UserId.
            var team = teams.Descendants().Single(e => e.Name.LocalName == "Team" && e.Elements().Any(n => n.Name.LocalName == "Number" && n.Value == number));
            Assert.Contains(team.Descendants(), e => e.Name.LocalName == "UserId" && e.Value == ConfiguredSite.ManagerUserId.ToString());
        }

        [Fact]
        public void CustomerService_FindsACustomerCreatedAtTheTillByEmail()
        {
            // A new Guid makes both the id and the email unique, so repeated runs against the same
            // site do not collide.
            var customerId = Guid.NewGuid();
            var email = "ada." + customerId.ToString("N") + "@example.com";
            var customer = "{\"customer\":{\"CustomerId\":\"" + customerId + "\",\"FirstName\":\"Ada\",\"LastName\":\"Lovelace\",\"EmailAddress\":\"" + email + "\",\"Password\":\"secret\"}," + _deviceAndUser + "}";
            Assert.Equal(200, _program.Post("CustomerService", "CreateCustomer", customer).Status);

            var (status, body) = _program.Post("CustomerService", "GetCustomerByEmailAddress", "{\"email\":\"" + email + "\"," + _deviceAndUser + "}");

            Assert.Equal(200, status);
            Assert.Equal(customerId, (Guid)JObject.Parse(body)["GetCustomerByEmailAddressResult"]["CustomerId"]);
            Assert.Equal(31, StandIns.Membership.Members.Single(m => m.Item1.CustomerId == customerId).Item3);
        }

        [Fact]
        public void CustomerService_AuthenticatesByAccountNumber_OnlyWithTheCustomersPassword()
        {
            var customerId = Guid.NewGuid();
            var account = customerId.ToString("N");
            var customer = "{\"customer\":{\"CustomerId\":\"" + customerId + "\",\"AccountNumber\":\"" + account + "\",\"EmailAddress\":\"ada." + account + "@example.com\",\"Password\":\"secret\"}," + _deviceAndUser + "}";
            Assert.Equal(200, _program.Post("CustomerService", "CreateCustomer", customer).Status);
            // login returns only the response body for a password.
            Func<string, string> login = password => _program.Post("CustomerService", "AuthenticateCustomerByAccountNumber", "{\"accountNumber\":\"" + account + "\",\"password\":\"" + password + "\"," + _deviceAndUser + "}").Body;

            // A wrong password gives a null result rather than a fault. The right one returns the
            // customer.
            Assert.Equal(JTokenType.Null, JObject.Parse(login("wrong"))["AuthenticateCustomerByAccountNumberResult"].Type);
            Assert.Equal(customerId, (Guid)JObject.Parse(login("secret"))["AuthenticateCustomerByAccountNumberResult"]["CustomerId"]);
        }
    }
}
