/*
 * Starts the program in database mode through RunningWebServices with two edits to its config
 * text. It then launches the reporting host as its own mono process on
 * ConfiguredSite.ReportingPort and waits until that host answers. xUnit builds this fixture once
 * for the whole collection and disposes of it after the collection's last test. The tests cover
 * the report service over JSON and SOAP, the Web API proxy, and WebAdmin serving a file written
 * into the data folder.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renrotec.WebServices;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// 070 started in database mode (App.config WcfParamsFromDatabase=true): its hosts built from the configured site's
    /// WCF settings (ConfiguredSite.DatabaseMode), the Web API on the service port, WebAdmin on its own port serving
    /// the site's files; 053's reporting host runs beside it as the README starts it.
    /// </summary>
    [CollectionDefinition("RunningProgramFromDatabase")]
    public class RunningProgramFromDatabase : ICollectionFixture<RunningWebServicesFromDatabase> { }

    public class RunningWebServicesFromDatabase : RunningWebServices
    {
        /// <summary>
        /// A static field initializer runs before the instance constructor, so the port is known
        /// when the config edit below uses it.
        /// </summary>
        internal static readonly int WebAdminPort = FreePort();
        private readonly Process _reporting;

        /// <summary>
        /// Each Replace changes the config only if it holds exactly this text; otherwise the edit
        /// does nothing.
        /// </summary>
        public RunningWebServicesFromDatabase() : base(config => config
            .Replace("\"WcfParamsFromDatabase\" value=\"false\"", "\"WcfParamsFromDatabase\" value=\"true\"")
            .Replace("\"WebAdminServicePortNumber\" value=\"8082\"", "\"WebAdminServicePortNumber\" value=\"" + WebAdminPort + "\""))
        {
            // Creates the WebAdmin folder in the data folder and writes the page that
            // WebAdmin_ServesItsFiles expects back.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(DataFolder, "WebAdmin")).FullName, "Index.html"), "<html>WebAdmin</html>");
            var reporting = Path.Combine(DataFolder, "Renrotec.Reporting.DistributedServices.ServiceHost.exe.config");
            // Rewrites the reporting host's config in place, moving its own port to ReportingPort
            // and pointing its references to port 8081 at this program's BaseAddress.
            File.WriteAllText(reporting, File.ReadAllText(reporting).Replace("localhost:8181/", "localhost:" + ConfiguredSite.ReportingPort + "/").Replace("http://localhost:8081/", BaseAddress));
            // exec makes mono replace the shell, so Kill in Dispose stops the host itself. Output
            // is discarded and input comes from /dev/null.
            _reporting = Process.Start(new ProcessStartInfo("sh", "-c \"exec mono Renrotec.Reporting.DistributedServices.ServiceHost.exe >/dev/null 2>&1 </dev/null\"") { UseShellExecute = false, WorkingDirectory = DataFolder });
            // Polls up to 60 times, one second apart; if the host never answers, the loop simply
            // ends and the tests then fail on their own requests.
            for (var i = 0; i < 60 && !Answers("http://localhost:" + ConfiguredSite.ReportingPort + "/Renrotec.Reporting/HealthService"); i++)
                System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Any HTTP response, even an error status, counts as an answer; only a WebException
        /// without a response, such as a refused connection, returns false.
        /// </summary>
        private static bool Answers(string url)
        {
            try
            {
                new WebClient().DownloadString(url);
                return true;
            }
            catch (WebException e)
            {
                return e.Response != null;
            }
        }

        public override void Dispose()
        {
            // The reporting process is stopped and awaited before the base fixture shuts the
            // program down.
            _reporting.Kill();
            _reporting.WaitForExit();
            base.Dispose();
        }
    }

    [Collection("RunningProgramFromDatabase")]
    public class DatabaseModeHostTests
    {
        private readonly RunningWebServicesFromDatabase _program;

        public DatabaseModeHostTests(RunningWebServicesFromDatabase program)
        {
            _program = program;
        }

        [Fact]
        public void ReportService_AnswersFromTheReportingHost_OverJsonAndSoap()
        {
            var (status, body) = _program.Post("ReportService", "GetGlance", "{}");

            Assert.Equal(200, status);
            Assert.Equal("Sales:", (string)JObject.Parse(body)["GetGlanceResult"]["MainTitle"]);
            // The same operation is called again as SOAP, with a channel built on BasicHttpBinding
            // at the same address.
            Assert.Equal("Sales:", new ChannelFactory<IReportService>(new BasicHttpBinding(), _program.BaseAddress + "ReportService").CreateChannel().GetGlance().MainTitle);
        }

        [Fact]
        public async Task WebApiProxy_RelaysAGet()
        {
            var peer = new HttpListener();
            var url = "http://localhost:" + RunningWebServices.FreePort() + "/peer/";
            peer.Prefixes.Add(url);
            peer.Start();
            // Answers the first request with "relayed " plus its path and query, and hands back
            // the HTTP method it saw.
            var relayed = peer.GetContextAsync().ContinueWith(t =>
            {
                using (var writer = new StreamWriter(t.Result.Response.OutputStream))
                    writer.Write("relayed " + t.Result.Request.Url.PathAndQuery);
                return t.Result.Request.HttpMethod;
            });

            // The target URL is URL-encoded, so its own "?b=1" travels inside the url parameter
            // and is not read as part of the proxy's query.
            var body = new WebClient().DownloadString(_program.BaseAddress + "RenrotecWebApi/1/Proxy?url=" + WebUtility.UrlEncode(url + "a?b=1"));

            Assert.Equal("relayed /peer/a?b=1", body);
            // The relayed request must arrive as a GET, and awaiting it also ensures the peer has
            // finished answering before it is closed.
            Assert.Equal("GET", await relayed);
            peer.Close();
        }

        [Fact]
        public void WebAdmin_ServesItsFiles()
        {
            Assert.Equal("<html>WebAdmin</html>", new WebClient().DownloadString("http://localhost:" + RunningWebServicesFromDatabase.WebAdminPort + "/WebAdmin/"));
        }
    }
}
