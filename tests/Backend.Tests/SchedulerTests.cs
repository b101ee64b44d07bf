/*
 * Tests the scheduler service class both in process and as a running service. Each test object
 * binds an HttpListener to a free loopback port and gives that address as the job callback, so a
 * job that fires arrives there as a POST. One test starts the service executable under
 * mono-service while its port is held and checks that a stop request ends it. Another hosts the
 * class with WebServiceHost and registers an order through the schedule manager. xUnit builds a
 * new instance per test, and Dispose closes that instance's listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;
using System.Threading.Tasks;
using CyvoFen.Scheduler;
using Renrotec.CacheManagement;
using Renrotec.ScheduleManagement;
using Xunit;

namespace Backend.Tests
{
    public class SchedulerTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Callback address given to jobs; the first test expects the job id to arrive in its
        /// sessionId query value.
        /// </summary>
        private readonly string _callbackUri;
        // The WCF service class, created per call by its host.
        private readonly CyvoFen.Scheduler.Scheduler _scheduler = new CyvoFen.Scheduler.Scheduler();

        public SchedulerTests()
        {
            // Binding port 0 lets the system choose a free loopback port, and the probe is stopped
            // at once so the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add("http://localhost:" + port + "/");
            _listener.Start();
            _callbackUri = "http://localhost:" + port + "/json/SubmitScheduledOrderToKitchen?sessionId={0}";
        }

        public void Dispose() => _listener.Close();

        /// <summary>
        /// Adds a job whose start and end are both one second ahead, with a new Guid on each call;
        /// the returned id is what the tests pause, cancel and look up.
        /// </summary>
        private Guid AddJobOneSecondAhead()
        {
            var at = DateTime.Now.AddSeconds(1);
            return _scheduler.AddJobWithURI(at, at, ScheduleInterval.Secondly, 0, false, _callbackUri, Guid.NewGuid());
        }

        [Fact]
        public void AddJobWithURI_PostsTheSessionIdToTheUriAtItsTime()
        {
            var jobId = AddJobOneSecondAhead();

            var received = _listener.GetContextAsync();
            // The job is due in one second, and the ten-second wait leaves room for the
            // scheduler's own timing.
            Assert.True(received.Wait(TimeSpan.FromSeconds(10)), "no POST arrived");
            var request = received.Result.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream)) body = reader.ReadToEnd();
            received.Result.Response.Close();

            Assert.Equal("POST", request.HttpMethod);
            Assert.Equal(jobId.ToString(), request.QueryString["sessionId"]);
            Assert.Equal("{\"sessionId\":\"" + jobId + "\"}", body);
        }

        [Fact]
        public void PausedJob_DoesNotFire_AndCancelRemovesIt()
        {
            var jobId = AddJobOneSecondAhead();
            // The job is paused before its one-second start, so the three-second wait below covers
            // the time it would have fired.
            Assert.True(_scheduler.PauseJob(jobId));
            Assert.Equal(ScheduleState.Paused, _scheduler.GetJobScheduleState(jobId));

            var received = _listener.GetContextAsync();
            // False here means no request came; the pending context task stays open until Dispose
            // closes the listener.
            Assert.False(received.Wait(TimeSpan.FromSeconds(3)), "a paused job fired");

            Assert.True(_scheduler.CancelJob(jobId));
            Assert.Equal(ScheduleState.NotFound, _scheduler.GetJobScheduleState(jobId));
            Assert.ThrowsAny<FaultException>(() => _scheduler.GetJobInfo(jobId));
        }

        [Fact]
        public void UnknownJobs_AreRefused()
        {
            var unknown = Guid.NewGuid();
            Assert.False(_scheduler.PauseJob(unknown));
            Assert.False(_scheduler.ResumeJob(unknown));
            Assert.False(_scheduler.CancelJob(unknown));
        }

        [Fact]
        public void AddJobWithURI_WithoutJobId_IsRefused()
        {
            var at = DateTime.Now.AddMinutes(1);
            Assert.ThrowsAny<FaultException>(() => _scheduler.AddJobWithURI(at, at, ScheduleInterval.Secondly, 0, false, _callbackUri, Guid.Empty));
        }

        [Fact]
        public void UpdateJob_KeepsTheJobsRestfulCallback()
        {
            var jobId = AddJobOneSecondAhead();
            var later = DateTime.Now.AddMinutes(5);

            // The update passes the same callback URI with a later time and a Minutely interval;
            // the job must keep its Restful callback type and take the new interval.
            _scheduler.UpdateJob(later, later, ScheduleInterval.Minutely, 0, false, _callbackUri, jobId);

            var info = _scheduler.GetJobInfo(jobId);
            Assert.Equal(EndPointCallBackType.Restful, info.EndPointCallBackType);
            Assert.Equal(ScheduleInterval.Minutely, info.Interval);
            Assert.True(_scheduler.CancelJob(jobId));
        }

        [Fact]
        public void TheService_StoppedWhileItsPortIsBusy_Exits()
        {
            // 072 retries its hosts every second while its port (8092 in its App.config) is taken.
            var holder = new TcpListener(IPAddress.Loopback, 8092);
            // If the port is already in use, holder becomes null and whatever holds the port keeps
            // it busy for the test.
            try { holder.Start(); } catch (SocketException) { holder = null; }
            var lockFile = Path.Combine(Path.GetTempPath(), "scheduler-" + Guid.NewGuid().ToString("N"));
            try
            {
                // WaitForExit returns while the service keeps running, so the service's process id
                // is read from the lock file that mono-service writes.
                Process.Start(new ProcessStartInfo("sh", "-c \"mono-service -l:" + lockFile + " -d:" + AppDomain.CurrentDomain.BaseDirectory
                    + " CyvoFen.Communications.Scheduler.exe >/dev/null 2>&1 </dev/null\"") { UseShellExecute = false }).WaitForExit();
                Thread.Sleep(3000);
                var pid = File.ReadAllText(lockFile).Trim();
                Process.Start("kill", pid).WaitForExit();
                // Mono can't wait for a process it did not start, so its /proc entry is watched.
                for (var i = 0; i < 20 && Directory.Exists("/proc/" + pid); i++)
                    Thread.Sleep(500);
                // After up to 20 checks half a second apart, about ten seconds, an entry still
                // present in /proc means the service kept running.
                var exited = !Directory.Exists("/proc/" + pid);
                // A service that is still running is killed with -9 before the assert, so a
                // failing run leaves no service behind.
                if (!exited)
                    Process.Start("kill", "-9 " + pid).WaitForExit();
                Assert.True(exited, "the stopped service kept running");
            }
            finally
            {
                holder?.Stop();
                File.Delete(lockFile);
            }
        }

        [Fact]
        public void ScheduledOrder_IsRegisteredWithTheSchedulerOverItsRestApi_AndCanceled()
        {
            var schedulerUrl = "http://localhost:" + DataServicesTests.FreePort() + "/CyvoFenScheduler";
            DataServicesTests.LoadSettings("Scheduling", new Dictionary<string, string>
            {
                { "CyvoFenSchedulerUrl", schedulerUrl }, { "ScheduledCallbackUri", "http://localhost:8090/RenrotecServices" }
            });
            var host = new WebServiceHost(typeof(CyvoFen.Scheduler.Scheduler), new Uri(schedulerUrl));
            // Opened on a thread of its own: Mono leaves a TransactionScope current on the opening thread.
            var opener = new System.Threading.Thread(host.Open);
            // Join returns only after Open has returned, so the host is listening before the
            // manager calls it.
            opener.Start();
            opener.Join();
            try
            {
                var manager = new ScheduleManager(CacheManager.Instance);
                var sessionId = Guid.NewGuid();
                var at = DateTime.Today.AddDays(1).AddHours(12);

                Assert.True(manager.ScheduleOrderBySessionId(sessionId, at));

                // The job is read back under the session id through the separate _scheduler
                // object, so the test expects a job added over REST to be visible to it.
                var job = _scheduler.GetJobInfo(sessionId);
                Assert.Equal(at, job.Start);
                Assert.Equal(EndPointCallBackType.Restful, job.EndPointCallBackType);
                // Mono's UriTemplate cuts a query value at its next '=' (.NET keeps "={0}"); 072's POST body carries the session id.
                Assert.StartsWith("http://localhost:8090/RenrotecServices/json/SubmitScheduledOrderToKitchen?sessionId", job.WSEndpointAddress);
                Assert.Equal(JobScheduleState.Normal, manager.GetScheduleState(sessionId));

                Assert.True(manager.CancelScheduledOrder(sessionId, Guid.Empty, Guid.Empty, sessionId, JobType.Session));
                Assert.Equal(JobScheduleState.NotFound, manager.GetScheduleState(sessionId));
            }
            finally
            {
                host.Close();
            }
        }
    }
}
