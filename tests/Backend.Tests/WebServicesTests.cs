/*
 * Tests the web services program in two ways. Some tests build service classes directly with
 * dependencies made in the test and call them. Others launch the program under mono-service and
 * post JSON to its endpoints. RunningWebServices copies the test bin folder into a temp folder,
 * moves the config onto free ports, seeds Redis with yesterday's business date, starts the
 * service, and polls until it answers and has moved the date on. The RunningProgram collection
 * shares that fixture, so every test in the collection works against one process and its
 * accumulated state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CyvoFen.OrderEntry.PmsManagement;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.DAL.DTO.Payments;
using Renrotec.WebServices;
using Xunit;
using PaymentOption = Renrotec.DAL.DTO.Payments.PaymentOption;

namespace Backend.Tests
{
    /// <summary>
    /// 070's WCF service classes, made as their host's instance provider makes them (constructor
    /// injection) and called as a client's request would call them.
    /// </summary>
    public class WebServicesTests
    {
        // The property management system the PMS service asks: answers from its own guest list.
        private class GuestList : IPmsAdapterFactory, IPmsAdapter
        {
            /// <summary>
            /// The residents the adapter answers from; tests fill it before calling the service.
            /// </summary>
            public readonly List<Resident> Residents = new List<Resident>();
            /// <summary>
            /// Every card or room number the adapter was asked about, in order, so a test can check
            /// which number the service actually sent.
            /// </summary>
            public readonly List<string> Asked = new List<string>();

            /// <summary>
            /// The factory returns itself, so the service's queries reach these two lists.
            /// </summary>
            public IPmsAdapter GetCurrentPmsAdapter() => this;

            public Task<Resident> InquireByCardNumberAsync(string deviceName, string cardNumber)
            {
                Asked.Add(cardNumber);
                // FirstOrDefault gives null when no card matches.
                return Task.FromResult(Residents.FirstOrDefault(r => r.CardNumber == cardNumber));
            }

            public Task<IEnumerable<Resident>> InquireByRoomAsync(string deviceName, string roomNumber)
            {
                Asked.Add(roomNumber);
                return Task.FromResult(Residents.Where(r => r.RoomNumber == roomNumber));
            }

            /// <summary>
            /// Room charges are outside these tests, so both calls fail loudly.
            /// </summary>
            public Task<RoomChargeResult> PostRoomChargeAsync(string deviceName, Check check, Payment payment, PaymentOption options) => throw new NotSupportedException();
            public Task<RoomChargeResult> VoidRoomChargeAsync(string deviceName, Check check, Payment payment, PaymentOption options) => throw new NotSupportedException();
            public void Dispose() { }
        }

        /// <summary>
        /// Two residents share room 12. The swipe's masked number, 5500, must be the only card
        /// asked about and must find the second resident. The room query must return both
        /// residents.
        /// </summary>
        [Fact]
        public async Task PmsService_FindsTheResidentByTheSwipedCardsMaskedNumber_AndListsARoom()
        {
            var pms = new GuestList();
            pms.Residents.Add(new Resident { CardNumber = "4111", RoomNumber = "12" });
            pms.Residents.Add(new Resident { CardNumber = "5500", RoomNumber = "12" });
            var service = new PmsService(pms);

            var resident = await service.GetResidentByCardSwipe(new PaymentCardSwipe { MaskedPAN = "5500" });

            Assert.Equal("5500", resident.CardNumber);
            Assert.Equal(new[] { "5500" }, pms.Asked);
            Assert.Equal(2, (await service.GetResidentsByRoomNumber("12")).Count);
        }

        /// <summary>A new configuration database holding one device, whose id it returns.</summary>
        internal static Guid ANewConfigurationWithOneDevice()
        {
            // Treats the configuration connection string as a file path and deletes it, then has
            // the updater build the schema from the local database's connection string.
            File.Delete(ConfigurationDatabaseParameters.Instance.ConnectionString);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            var deviceId = Guid.NewGuid();
            using (var db = new RenrotecModelContainer())
            {
                // Adds one device with fresh configuration ids; its DeviceId is the only one the
                // test expects to be known.
                db.Devices.Add(new Device { DeviceId = deviceId, Name = "POS 1", DeviceConfigurationId = Guid.NewGuid(), ApplicationConfigurationId = Guid.NewGuid() });
                db.SaveChanges();
            }
            return deviceId;
        }

        [Fact]
        public void DeviceService_KnowsARegisteredDeviceOnly()
        {
            var deviceId = ANewConfigurationWithOneDevice();
            // Built with no arguments, the service finds the database by itself; only the id
            // stored above should be known.
            var service = new DeviceService();

            Assert.True(service.IsKnownDevice(deviceId));
            Assert.False(service.IsKnownDevice(Guid.NewGuid()));
        }
    }

    /// <summary>
    /// 070 itself, started as the README starts it (mono-service) from a copy of the test's bin folder, with its
    /// App.config moved to free ports and a fresh data folder; stopped at the end.
    /// </summary>
    [CollectionDefinition("RunningProgram")]
    public class RunningProgram : ICollectionFixture<RunningWebServices> { }

    public class RunningWebServices : IDisposable
    {
        /// <summary>
        /// A new temp folder for each fixture, so no two runs share the program's files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "webservices-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Picked once at construction: _port for the program's own endpoints, _torveTecPort for
        /// where the program calls the TorveTec services.
        /// </summary>
        private readonly int _port = FreePort();
        private readonly int _torveTecPort = FreePort();
        /// <summary>
        /// The Redis server on localhost that the program reads its business date from;
        /// BusinessDate and the seeding below depend on both using it.
        /// </summary>
        private readonly StackExchange.Redis.IDatabase _redis = StackExchange.Redis.ConnectionMultiplexer.Connect("localhost").GetDatabase();

        /// <summary>
        /// The constructor xUnit calls; it passes the config text through unchanged.
        /// </summary>
        public RunningWebServices() : this(config => config)
        {
        }

        /// <param name="configure">the program's further App.config changes</param>
        protected RunningWebServices(Func<string, string> configure)
        {
            // The test's own bin folder, whose files and config the program runs from.
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(_dir);
            // All of the bin, so that nothing the program keeps next to its assemblies is shared with the tests.
            foreach (var file in Directory.GetFiles(bin))
                File.Copy(file, Path.Combine(_dir, Path.GetFileName(file)));
            // and the printing templates (the receipt's blank logo), which sit in Templates next to the assemblies.
            foreach (var file in Directory.GetFiles(Path.Combine(bin, "Templates")))
                File.Copy(file, Path.Combine(Directory.CreateDirectory(Path.Combine(_dir, "Templates")).FullName, Path.GetFileName(file)));
            // Rewrites the copied config before configure sees it. Base addresses and
            // ServicePortNumber on the default service port move to _port, SocketPort moves to
            // another free port, and addresses on the TorveTec port move to _torveTecPort. Replace
            // matches exact text, so a value written any other way is left unchanged.
            File.WriteAllText(Path.Combine(_dir, "RenrotecWebServices.exe.config"), configure(File.ReadAllText(Path.Combine(bin, "RenrotecWebServices.exe.config"))
                .Replace("localhost:8081/", "localhost:" + _port + "/").Replace("\"ServicePortNumber\" value=\"8081\"", "\"ServicePortNumber\" value=\"" + _port + "\"").Replace("\"SocketPort\" value=\"4444\"", "\"SocketPort\" value=\"" + FreePort() + "\"")
                .Replace("localhost:8095/", "localhost:" + _torveTecPort + "/")));
            ConfiguredSite.Prepare(_dir);
            // The program finds yesterday's business date, which the daily jobs it schedules at start close.
            _redis.KeyDelete(ConfiguredSite.SiteId + ":business_date_start_time");
            // Stored as yyyy-MM-dd text, the same form BusinessDate is compared against below.
            _redis.StringSet(ConfiguredSite.SiteId + ":business_date", YesterdaysBusinessDate);
            // The service keeps no handle on the test host's output (vstest would wait for it).
            var start = new ProcessStartInfo("sh", "-c \"mono-service -l:" + Path.Combine(_dir, "lock") + " -d:" + _dir + " RenrotecWebServices.exe >/dev/null 2>&1 </dev/null\"") { UseShellExecute = false, WorkingDirectory = _dir };
            // This waits only for the shell to exit; the service keeps running in the background.
            Process.Start(start).WaitForExit();
            // Polls once a second, for up to 120 tries, until an IsKnownDevice call with a random
            // id answers 200. Post returns 0 while nothing listens.
            for (var i = 0; i < 120 && Post("DeviceService", "IsKnownDevice", "{\"deviceId\":\"" + Guid.NewGuid() + "\"}").Status != 200; i++)
                Thread.Sleep(1000);
            // The tests begin once the start has ended with that end of day.
            for (var i = 0; i < 180 && BusinessDate != DateTime.Today.ToString("yyyy-MM-dd"); i++)
                Thread.Sleep(1000);
        }

        /// <summary>The business date the program finds at its start (yyyy-MM-dd).</summary>
        public string YesterdaysBusinessDate { get; } = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

        /// <summary>The program's current business date, as it keeps it in Redis (yyyy-MM-dd).</summary>
        public string BusinessDate => _redis.StringGet(ConfiguredSite.SiteId + ":business_date");

        /// <summary>The program's base address, e.g. http://localhost:port/, where each service sits at /Name (SOAP) and /Name/json.</summary>
        public string BaseAddress => "http://localhost:" + _port + "/";

        /// <summary>Where the program finds 047's TorveTec services (its client endpoints), e.g. TorveTecAddress + "DataPackageService".</summary>
        public string TorveTecAddress => "http://localhost:" + _torveTecPort + "/TorveTec/";

        /// <summary>The program's folder: its bin copy and data (the databases it names by relative path).</summary>
        public string DataFolder => _dir;

        /// <summary>
        /// Posts the JSON to BaseAddress, then service, then /json/, then the operation, and
        /// returns the status code and body. For example, DeviceService with IsKnownDevice goes to
        /// that service's json endpoint. An HTTP error status is returned with its body instead of
        /// throwing. A failure with no response, such as a refused connection or a timeout, returns
        /// (0, null).
        /// </summary>
        public (int Status, string Body) Post(string service, string operation, string json)
        {
            var request = WebRequest.Create(BaseAddress + service + "/json/" + operation);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Timeout = 100000; // a busy machine's first calls after the start can be slow
            try
            {
                // Disposing the writer closes the request stream, which must happen before
                // GetResponse sends the request.
                using (var writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write(json);
                using (var response = (HttpWebResponse)request.GetResponse())
                    return ((int)response.StatusCode, new StreamReader(response.GetResponseStream()).ReadToEnd());
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                return ((int)response.StatusCode, new StreamReader(response.GetResponseStream()).ReadToEnd());
            }
            catch (WebException)
            {
                return (0, null);
            }
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose a free loopback port; the port is read and then
        /// released, so it is only known to be free at that moment.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public virtual void Dispose()
        {
            // The process id that mono-service wrote to the lock file at start.
            var pid = int.Parse(File.ReadAllText(Path.Combine(_dir, "lock")).Trim());
            // kill with no signal option asks the process to stop, so the program can shut down in
            // an orderly way first.
            Process.Start("kill", pid.ToString()).WaitForExit();
            try
            {
                var process = Process.GetProcessById(pid);
                // Waits up to 30 seconds, then kills the process if it is still running.
                if (!process.WaitForExit(30000))
                    process.Kill();
            }
            catch (ArgumentException) { }
            // Deletes the lock file, the copied config and the program's data along with the
            // folder.
            Directory.Delete(_dir, true);
        }
    }

    /// <summary>
    /// Each hosted service called through its JSON endpoint on the running program, so the service is
    /// the one its host builds (from 070's Unity container) on the configured site.
    /// </summary>
    [Collection("RunningProgram")]
    public class WebServicesHostTests
    {
        /// <summary>
        /// The id the configured site's server reports; the tests also use it as a device id that
        /// is not registered.
        /// </summary>
        private const string SiteServerId = "6f1c2a9e-4d3b-4f7a-9c1e-2b8d5a7e0c11";
        private readonly RunningWebServices _program;

        public WebServicesHostTests(RunningWebServices program)
        {
            _program = program;
        }

        [Fact]
        public void TheProgramOpensEveryConfiguredHost()
        {
            foreach (var service in new[] { "AdminService", "ConfigurationService", "OrderService", "OfferService", "LocationService", "PaymentService", "TableService", "DeviceService", "CustomerService", "PmsService", "SessionService", "TimeClockService", "GiftCardService", "JukeboxService", "CreditCardService", "MoneyManagementService", "TeamService", "DrawerService", "HealthService" })
            {
                // On a service that is open, an unknown operation gives some status other than 0
                // or 400. The unknown-service check below confirms that a path with nothing open
                // gives 400, so the two cases can be told apart.
                var status = _program.Post(service, "NoSuchOperation", "{}").Status;
                Assert.True(status != 0 && status != 400, service); // Mono's listener answers 400 where no endpoint is open
            }
            Assert.Equal(400, _program.Post("NoSuchService", "NoSuchOperation", "{}").Status);
        }

        [Fact]
        public void DeviceService_DoesNotKnowAnUnregisteredDevice()
        {
            // The site server's own id is not among the registered devices, so the answer is a
            // plain false.
            Assert.Equal((200, "{\"IsKnownDeviceResult\":false}"), _program.Post("DeviceService", "IsKnownDevice", "{\"deviceId\":\"" + SiteServerId + "\"}"));
        }

        [Fact]
        public void ConfigurationService_AnswersTheConfiguredSiteServerId()
        {
            Assert.Equal((200, "\"" + SiteServerId + "\""), _program.Post("ConfigurationService", "GetServerSiteId", "{}"));
        }

        [Fact]
        public void ConfigurationService_ListsTheCacheFilesTheProgramWrote()
        {
            // An empty device id is enough to list the files. The site open state cache file,
            // written by the program at start, must be among them.
            var (status, body) = _program.Post("ConfigurationService", "GetServerSystemFiles", "{\"deviceId\":\"" + Guid.Empty + "\"}");

            Assert.Equal(200, status);
            Assert.Contains("\"FileName\":\"" + Renrotec.CacheManagement.FileCache.CacheType.JsonSiteOpenState + ".txt\"", body);
        }

        [Fact]
        public void OrderService_HasNoOpenChecksAfterAFreshStart()
        {
            // A fresh start answers an empty JSON array.
            Assert.Equal((200, "[]"), _program.Post("OrderService", "GetOpenChecks", "{}"));
        }

        [Fact]
        public void DrawerService_ListsTheUsersForDrawerAssignmentToARegisteredTill_AndRefusesAnUnknownDevice()
        {
            // Each test that needs the till registers it itself, because tests in the collection
            // share one program and run in no set order; the answer is not checked.
            _program.Post("ConfigurationService", "RegisterDeviceById2?registrationId=" + ConfiguredSite.TillRegistrationId, "{\"diagnostics\":null}");

            var (status, body) = _program.Post("DrawerService", "GetUsersForDrawerAssignment", "{\"deviceId\":\"" + ConfiguredSite.TillId + "\"}");

            Assert.Equal(200, status);
            Assert.Contains("\"UserFullName\":\"Sam Server\"", body);
            (status, body) = _program.Post("DrawerService", "GetUsersForDrawerAssignment", "{\"deviceId\":\"" + Guid.NewGuid() + "\"}");
            Assert.Equal(200, status);
            Assert.Contains("\"ErrorMessage\":\"Invalid device.\",\"Succeeded\":false", body);
        }

        [Fact]
        public void ConfigurationService_PublishesTheDrawerAssignmentsATillUpdated()
        {
            _program.Post("ConfigurationService", "RegisterDeviceById2?registrationId=" + ConfiguredSite.TillRegistrationId, "{\"diagnostics\":null}");
            var till = "\"deviceId\":\"" + ConfiguredSite.TillId + "\"";
            var drawerId = Guid.NewGuid();

            // A drawer of another till, so that no till's sales here find a drawer.
            var updated = _program.Post("ConfigurationService", "UpdateDrawerAssignmentsCache", "{" + till + ",\"userId\":\"" + ConfiguredSite.ServerUserId + "\",\"drawerAssignments\":{\"DeviceDrawers\":[{\"DeviceId\":\""
                + Guid.NewGuid() + "\",\"DeviceName\":\"Till 9\",\"CashDrawers\":[{\"DrawerId\":\"" + drawerId + "\",\"DrawerName\":\"Drawer 1\",\"DrawerNumber\":1,\"DrawerUsers\":[]}]}]}}");

            Assert.Equal(200, updated.Status);
            // The update must answer with the same status and body as the published timestamp
            // query, which means it returns the timestamp it published.
            Assert.Equal(_program.Post("ConfigurationService", "GetPublishedDrawerAssignmentsTimestamp", "{}"), updated);
            var (status, body) = _program.Post("ConfigurationService", "GetPublishedDrawerAssignments", "{" + till + "}");
            Assert.Equal(200, status);
            Assert.Contains("\"DrawerId\":\"" + drawerId + "\",\"DrawerName\":\"Drawer 1\"", body);
        }

        [Fact]
        public void TheDailyJobsScheduledAtStart_CloseYesterdaysBusinessDay()
        {
            // SessionsEndOfDay, scheduled once the start has read the business date from Redis, moved it on.
            Assert.True(string.CompareOrdinal(_program.BusinessDate, _program.YesterdaysBusinessDate) > 0, _program.BusinessDate);
        }

        [Fact]
        public void HealthService_ReportsRedisUpAndTheListenerHubDown()
        {
            // This body is matched as XML text, unlike the JSON bodies elsewhere.
            var (status, body) = _program.Post("HealthService", "GetServiceHealth", "{}");

            Assert.Equal(200, status);
            // The SignalR hub has no server to connect to here, so it reports disconnected, while
            // at least one other check reports healthy.
            Assert.Contains("<IsHealthy>false</IsHealthy><Message>Connection state is Disconnected</Message><Name>SignalR</Name>", body);
            Assert.Contains("<IsHealthy>true</IsHealthy>", body);
        }

        [Fact]
        public void AdminService_RefusesAnUnknownDevice()
        {
            // Unlike DrawerService, which answers 200 with an error in the body, an unknown device
            // here gets a 500 status.
            Assert.Equal(500, _program.Post("AdminService", "GetJobs", "{\"deviceId\":\"" + Guid.NewGuid() + "\"}").Status);
        }

        [Fact]
        public void AdminService_ListsTheTimeClockUsersWithTheirJobs_ToARegisteredTill()
        {
            _program.Post("ConfigurationService", "RegisterDeviceById2?registrationId=" + ConfiguredSite.TillRegistrationId, "{\"diagnostics\":null}");

            // The device id is sent in the query string, and the body is an empty object.
            var (status, body) = _program.Post("AdminService", "GetTimeClockUsers?deviceId=" + ConfiguredSite.TillId, "{}");

            Assert.Equal(200, status);
            Assert.Contains("\"FullName\":\"Sam Server\",\"Jobs\":[{", body);
            Assert.Contains("\"JobId\":\"" + ConfiguredSite.ServerJobId + "\"", body);
        }

        [Fact]
        public void ConfigurationService_KeepsThePermissionsOfAPushedUsersJob_OnceEach()
        {
            _program.Post("ConfigurationService", "RegisterDeviceById2?registrationId=" + ConfiguredSite.TillRegistrationId, "{\"diagnostics\":null}");
            Guid userId = Guid.NewGuid(), jobId = Guid.NewGuid(), roleId = Guid.NewGuid(), permissionId = Guid.NewGuid();
            var user = new
            {
                UserId = userId, UserName = "lee", FullName = "Lee Host", KeyCode = "1357", SiteUsers = new object[0],
                UserRoles = new[] { new { UserRoleId = Guid.NewGuid(), UserId = userId, RoleId = roleId, Role = new { RoleId = roleId, Name = "Host", Permissions = new[] { new { PermissionId = permissionId, Name = "Seat guests" } } } } },
                UserJobRates = new[] { new { UserJobRateId = Guid.NewGuid(), UserId = userId, JobId = jobId, Rate = 9m, Jobs = new { JobId = jobId, Name = "Host", JobPermissions = new[] { new { JobId = jobId, PermissionId = permissionId } } } } }
            };
            // The user is serialized first and then embedded as a string in the data field, so the
            // pushed data is JSON inside a JSON string.
            var push = Newtonsoft.Json.JsonConvert.SerializeObject(new { requestKeyValue = Guid.NewGuid().ToString(), data = Newtonsoft.Json.JsonConvert.SerializeObject(user) });

            Assert.Equal((200, "true"), _program.Post("ConfigurationService", "SetCALSAVOJsonUserCache", push));
            // pushed again: the job keeps the permission once.
            Assert.Equal(200, _program.Post("ConfigurationService", "SetCALSAVOJsonUserCache", push).Status);

            var (status, body) = _program.Post("AdminService", "GetTimeClockUsers?deviceId=" + ConfiguredSite.TillId, "{}");
            Assert.Equal(200, status);
            // Picks the pushed user out of all the time clock users, then its one job. After two
            // pushes, that job must list permissionId exactly once.
            var job = Newtonsoft.Json.Linq.JObject.Parse(body)["GetTimeClockUsersResult"].Single(u => (Guid)u["UserId"] == userId)["Jobs"].Single();
            Assert.Equal(new[] { permissionId }, job["JobPermissions"].Select(p => (Guid)p["PermissionId"]));
        }
    }
}
