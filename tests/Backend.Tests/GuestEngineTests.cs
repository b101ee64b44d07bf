/*
 * Tests how GuestSystemFactory picks its table-management engine from the Table subsystem's
 * TableManagementEngine setting, and that the table event listener raises its event only for
 * TableSeated messages. LoadTableSettings replaces the process-wide SystemSettings, so each test
 * loads its own settings before it asks the factory for anything. The listener test sends real
 * messages over a private message queue and waits for the event, which arrives on the listener's
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Messaging;
using System.Reflection;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.GuestEngine.GuestManagement;
using Renrotec.GuestEngine.Interfaces;
using Renrotec.QSRLibrary.Data;
using Xunit;

namespace Backend.Tests
{
    public class GuestEngineTests
    {
        /// <summary>
        /// Builds a SystemSetting holding just a Table subsystem, with one Setting per dictionary
        /// entry whose Name is the key, and installs it as the current settings.
        /// </summary>
        private static void LoadTableSettings(Dictionary<string, string> settings)
        {
            var systemSetting = new SystemSetting();
            systemSetting.Subsystems.Add("Table", new SubsystemSetting
            {
                Name = "Table",
                Settings = settings.ToDictionary(p => p.Key, p => new Setting { Name = p.Key, Value = p.Value })
            });
            // SetSystemSettingForTest is non-public, so it is found and invoked by reflection. If
            // it were renamed, GetMethod would return null and the chained Invoke would throw
            // NullReferenceException.
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { systemSetting });
        }

        [Fact]
        public void GetTableManagement_QSRSetting_GivesTheQSRAdapter()
        {
            LoadTableSettings(new Dictionary<string, string> { { "TableManagementEngine", "QSR" } });

            var tableManagement = GuestSystemFactory.Instance.GetTableManagement();

            Assert.Same(Renrotec.GuestEngine.QSRAdapter.TableManagement.Instance, tableManagement);
        }

        /// <summary>
        /// Only the exact text QSR selects the QSR adapter. Empty, lowercase and longer names all
        /// fall through to the simulator.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("qsr")]
        [InlineData("QSR Simulator")]
        public void GetTableManagement_OtherSettings_GiveTheSimulator(string engine)
        {
            LoadTableSettings(new Dictionary<string, string> { { "TableManagementEngine", engine } });

            var tableManagement = GuestSystemFactory.Instance.GetTableManagement();

            Assert.IsType<Renrotec.GuestEngine.QSRSimulator.TableManagement>(tableManagement);
        }

        [Fact]
        public void GetTableManagement_SettingMissing_Throws()
        {
            LoadTableSettings(new Dictionary<string, string>());

            // A missing key surfaces as a NullReferenceException whose message names the setting.
            var e = Assert.Throws<NullReferenceException>(() => GuestSystemFactory.Instance.GetTableManagement());
            Assert.Contains("TableManagementEngine", e.Message);
        }

        // Goes through MSMQ: under Mono, System.Messaging needs a local RabbitMQ broker.
        [Fact]
        public void TableEventListener_RaisesTableSeatedOnlyForTableSeatedMessages()
        {
            // A new queue name on every run keeps messages left over from earlier runs away from
            // this listener.
            var path = @".\private$\GuestEngineTests.Hostess." + Guid.NewGuid().ToString("N");
            LoadTableSettings(new Dictionary<string, string> { { "TableManagementEngine", "QSR" }, { "QSRHostessAdapterQueue", path } });
            var seated = new List<TableSeatedEventArg>();
            var arrived = new System.Threading.ManualResetEventSlim();
            var listener = GuestSystemFactory.Instance.GetTableEventListener();
            listener.OnTableSeated += (s, e) => { seated.Add(e); arrived.Set(); };
            listener.Start();

            var hostess = new MessageQueue(path);
            // TableCleared is sent first and must be skipped. The TableSeated message after it has
            // to be the only one that raises OnTableSeated.
            hostess.Send(new System.Messaging.Message { Formatter = new XmlMessageFormatter(new[] { typeof(TableClearParam) }), Label = "TableCleared", Body = new TableClearParam { TableNumber = 7 } });
            hostess.Send(new System.Messaging.Message { Formatter = new XmlMessageFormatter(new[] { typeof(TableSeatParam) }), Label = "TableSeated", Body = new TableSeatParam { TableNumber = 12, GuestCount = 3 } });

            // The handler runs on the listener's thread, so the test waits up to 15 seconds on the
            // reset event before it reads the list.
            Assert.True(arrived.Wait(TimeSpan.FromSeconds(15)));
            var e1 = Assert.Single(seated);
            Assert.Equal(12, e1.TableNumber);
            Assert.Equal(3, e1.GuestCount);
        }
    }
}
