/*
 * Drives the management window's panels against the running program and checks what they show,
 * making sure an X display exists first. Each window test first puts data in place: a clock-in
 * through the SOAP time clock client, a check built through JSON posts, or a serialized time-card
 * file. Inside InWindow it then opens Main on a dedicated STA thread, points the server box at the
 * program's base address and clicks connect. It reads private controls by reflection through Field
 * and returns plain values for assertions once that thread has ended. The last test reads a
 * time-card file through TimeClockClient without any window, and the constructor registers the
 * inspector device before every test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DataExporter.TimeClockService;
using Newtonsoft.Json.Linq;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.ManagementInspector;
using Renrotec.ManagementInspector.Panels;
using Renrotec.WinApi.Clients;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// 027's window on the running program: a time card and a check made through 070's own services, shown in the
    /// window's panels as its user loads them (under an X display: DISPLAY, else an Xvfb of the test's own).
    /// </summary>
    [Collection("RunningProgram")]
    public class InspectorTests
    {
        /// <summary>
        /// Computed once per process, so at most one virtual X server is started. When DISPLAY is
        /// unset, the shell starts the server with its display number written to standard output,
        /// then polls this process's id every second and kills the server once the id is gone.
        /// </summary>
        internal static readonly Lazy<string> Display = new Lazy<string>(() =>
        {
            if (Environment.GetEnvironmentVariable("DISPLAY") == null)
            {
                // Stopped by its shell once this test process has gone (X stays open in the process till its end).
                var xvfb = Process.Start(new ProcessStartInfo("sh", "-c 'exec 2>/dev/null; Xvfb -displayfd 1 -nolisten tcp & while kill -0 " + Process.GetCurrentProcess().Id + "; do sleep 1; done; kill $!'") { UseShellExecute = false, RedirectStandardOutput = true });
                // ReadLine blocks until the server has written the display number it picked. A
                // line "5" sets DISPLAY to ":5", which every form later created in this process
                // uses.
                Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
            }
            return Environment.GetEnvironmentVariable("DISPLAY");
        });

        private readonly RunningWebServices _program;
        /// <summary>
        /// The inspector user and device from the site configuration act as the clocking-in
        /// employee, the approving user and the requesting device in the service calls below.
        /// </summary>
        private readonly Guid _host = ConfiguredSite.InspectorUserId;
        private readonly Guid _stand = ConfiguredSite.InspectorDeviceId;

        public InspectorTests(RunningWebServices program)
        {
            _program = program;
            // xUnit builds a new instance for each test, so the device is registered again before
            // every test's device-scoped calls; the answer is not checked.
            _program.Post("ConfigurationService", "RegisterDeviceById2", "{\"registrationId\":\"" + ConfiguredSite.InspectorRegistrationId + "\"}");
        }

        /// <summary>
        /// Joins by plain concatenation: with a base address ending in '/', the service name
        /// becomes the last path segment.
        /// </summary>
        private EndpointAddress Address(string service) => new EndpointAddress(_program.BaseAddress + service);

        /// <summary>
        /// Reads a non-public instance field by name. A misspelt name makes GetField return null
        /// and the call throw NullReferenceException, and a wrong T gives InvalidCastException.
        /// </summary>
        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>027's window, connected to the running program as its user connects it, used on a UI thread of its own.</summary>
        private T InWindow<T>(Func<Main, T> use)
        {
            // Forcing the lazy value here ensures a display exists before any form is created on
            // the UI thread.
            Assert.NotNull(Display.Value);
            var result = default(T);
            Exception error = null;
            // Windows Forms needs an STA thread of its own. Any exception is stored in error and
            // rethrown on the calling thread after Join, so it fails this test instead of escaping
            // on a background thread.
            var ui = new Thread(() =>
            {
                try
                {
                    // The form is disposed as soon as use returns, so use must copy out everything
                    // it needs; the tests return lists and tuples rather than controls.
                    using (var main = new Main())
                    {
                        main.Show();
                        Field<TextBox>(main, "txtServerUrl").Text = _program.BaseAddress;
                        Field<Button>(main, "btnConnect").PerformClick();
                        result = use(main);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Join returns false while the thread still runs after 60 seconds, which is how a
            // blocking modal dialog shows up here.
            Assert.True(ui.Join(60000), "the window is stuck (a message box?)");
            if (error != null)
                throw error;
            return result;
        }

        [Fact]
        public void TimeCardPanel_ListsTheCurrentPayPeriodsTimeCardOfAUserWhoClockedIn()
        {
            // As a till clocks its user in: 001's client of TimeClockService, off the test's thread (Mono's client leaves a transaction on it).
            var punch = Task.Run(() => new TimeClockServiceClient(new BasicHttpBinding(), Address("TimeClockService")).ClockIn(_host, ConfiguredSite.InspectorJobId, _host, _stand, 0)).Result;

            var rows = InWindow(main =>
            {
                var panel = Field<TimeCardExplorer>(main, "timeCardExplorer");
                Field<Button>(panel, "btnAllTimeCards").PerformClick();
                // GridData is copied with ToList while the panel still exists, before the window
                // is disposed.
                return panel.GridData.ToList();
            });

            // Exactly one grid row must belong to the configured user, and that row must show as
            // clocked in.
            var row = Assert.Single(rows, r => r.Name == "ina");
            Assert.True(row.ClockedIn);
            // The row's Tag holds the TimeCard itself, whose only active punch must be the one
            // ClockIn just returned.
            Assert.Equal(punch.PunchId, Assert.Single(((TimeCard)row.Tag).ActivePunches).PunchId);
        }

        [Fact]
        public void OrderItemPanel_ShowsTheItemsOfACheckFoundByNumberAndBusinessDate()
        {
            // Seating the table with an empty session id opens a session, and its id appears in
            // the answer body.
            var seated = _program.Post("LocationService", "SeatTable", "{\"sessionId\":\"" + Guid.Empty + "\",\"deviceId\":\"" + _stand + "\",\"locationId\":\"" + ConfiguredSite.PatioTableId + "\",\"numberInParty\":2,\"userId\":\"" + _host + "\"}").Body;
            // The first run of 36 hex digits and dashes is taken as the new session id. The JSON
            // fragment is reused by the next three posts.
            var ids = "\"sessionId\":\"" + Regex.Match(seated, "[0-9a-f-]{36}").Value + "\",\"deviceId\":\"" + _stand + "\"";
            var checkId = Guid.NewGuid();
            var burgerId = Guid.NewGuid();
            // Status and body are compared together as a tuple: 200 and the literal body "true".
            Assert.Equal((200, "true"), _program.Post("OrderService", "CreateCheck", "{" + ids + ",\"checkId\":\"" + checkId + "\"}"));
            _program.Post("OrderService", "AddItems", "{" + ids + ",\"addItems\":[{\"OrderItemId\":\"" + burgerId + "\",\"MenuItemId\":\"" + ConfiguredSite.BurgerId + "\",\"DisplayName\":\"Burger\",\"Price\":8.00}]}");
            // The item goes on the check without being sent to the kitchen.
            _program.Post("OrderService", "AddItemsToCheckAndSubmit", "{" + ids + ",\"checkId\":\"" + checkId + "\",\"purchasedItemIds\":[\"" + burgerId + "\"],\"userId\":\"" + _host + "\",\"submitToKitchen\":false}");
            // Single throws if the new check is missing from the open checks or listed twice; its
            // number and business date feed the window below.
            var check = JArray.Parse(_program.Post("OrderService", "GetOpenChecks", "{}").Body).Single(c => (Guid)c["CheckId"] == checkId);

            var shown = InWindow(main =>
            {
                // Switches to the second tab before filling in the check number and business date.
                Field<TabControl>(main, "tabs").SelectedIndex = 1;
                // NumericUpDown.Value throws ArgumentOutOfRangeException when the check number
                // lies outside the control's minimum and maximum.
                Field<NumericUpDown>(main, "numCheckNumber").Value = (int)check["CheckNumber"];
                Field<DateTimePicker>(main, "dtBusinessDate").Value = (DateTime)check["BusinessDate"];
                Field<Button>(main, "btnLoadCheck").PerformClick();
                // Only root nodes are read, each copied into a (Tag, Text) pair before the window
                // goes away.
                return Field<TreeView>(Field<OrderItemDetailv2>(main, "orderItemDetail"), "tvOrderItems").Nodes.Cast<TreeNode>().Select(n => (n.Tag, n.Text)).ToList();
            });

            var node = Assert.Single(shown);
            Assert.Equal(burgerId, ((OrderItem)node.Tag).OrderItemId);
            Assert.StartsWith("Burger: ", node.Text); // the menu item's name from the program's menu, not its id
        }

        [Fact]
        public void TimeCardPanel_ShowsThePrintButtonForTheCardDoubleClicked()
        {
            // GetTempFileName creates an empty file, which File.Create truncates. The finally
            // block removes it even when an assertion fails.
            var path = Path.GetTempFileName();
            try
            {
                using (var stream = File.Create(path))
                {
                    // A single card is written in DataContractSerializer XML, and ReadFromFile
                    // then loads it into the panel's grid.
                    new DataContractSerializer(typeof(List<TimeCard>)).WriteObject(stream, new List<TimeCard> { new TimeCard { UserId = Guid.NewGuid(), UserName = "Bea" } });
                }

                var print = InWindow(main =>
                {
                    var panel = Field<TimeCardExplorer>(main, "timeCardExplorer");
                    panel.ReadFromFile(path);
                    var grid = Field<DataGridView>(panel, "dgvTimeCards");
                    // A grid cell cannot be clicked from code, so the protected double-click
                    // handler is invoked by reflection. The arguments are column 0 and row 0 (the
                    // only card) at point 1,1, with the left button and a click count of 2.
                    typeof(DataGridView).GetMethod("OnCellMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(0, 0, 1, 1, new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0)) });
                    var button = Field<Button>(panel, "btnPrintTimeCard");
                    // Visible also depends on the parents being visible; the form was shown in
                    // InWindow, so true means the button itself is visible.
                    return (button.Visible, button.Enabled);
                });

                Assert.Equal((true, true), print);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TimeClockClient_ReadsTheTimeCardsOfASnapShotFile()
        {
            var cards = new List<TimeCard>
            {
                new TimeCard { UserId = Guid.NewGuid(), UserName = "Bea" },
                new TimeCard { UserId = Guid.NewGuid(), UserName = "Al" }
            };
            var path = Path.GetTempFileName();
            try
            {
                using (var stream = File.Create(path))
                {
                    new DataContractSerializer(typeof(List<TimeCard>)).WriteObject(stream, cards);
                }

                // With the snapshot-file data source, the client reads the cards from the file at
                // SnapShotFilePath.
                var client = new TimeClockClient { DataSource = BaseClient.ClientDataSource.SnapShotFile, SnapShotFilePath = path };
                var read = client.GetAllTimeCards();

                // Comparing the sequences checks count and order as well as the ids.
                Assert.Equal(cards.Select(c => c.UserId), read.Select(c => c.UserId));
                Assert.Equal(new[] { "Bea", "Al" }, read.Select(c => c.UserName));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
