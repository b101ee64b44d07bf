/*
 * Tests the serial devices through a SerialCable. The cable starts socat, which links a pty at
 * COM<n> in the working folder to a peer pty, and the test reads and writes the peer as the device
 * while the code under test opens the COM port. The scale test answers a weigh command with a
 * fixed reply. The dispenser test seeds the configuration database with a dispenser paired to a
 * till and checks the bytes written for that till. Disposing of a cable stops socat and removes
 * both links, so the same port number can be used again.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CyvoFen.OrderEntry.CoinDispenserManagement;
using CyvoFen.OrderEntry.CoinDispenserManagement.Commands;
using CyvoFen.OrderEntry.ScaleManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.DAL.EntityFramework;
using Unity;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The serial devices: socat joins the pty a port opens ("COM<n>" in the working folder) to a second pty, where the
    /// test answers as the device. Mono opens a pty only with stubs/ptymodem preloaded (see README).
    /// </summary>
    public class DevicesTests
    {
        private sealed class SerialCable : IDisposable
        {
            private readonly string _port;
            private readonly Process _socat;

            public SerialCable(int comPort)
            {
                // Fails at once with a pointer to the README when the preload is missing, instead
                // of failing later with a port that cannot open.
                Assert.True((Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "").Contains("ptymodem"), "run the tests with stubs/ptymodem preloaded (README, Build and test)");
                _port = Path.Combine(Environment.CurrentDirectory, "COM" + comPort);
                // Leftover links are removed so the wait below sees only the ones this socat
                // creates.
                File.Delete(_port);
                File.Delete(_port + ".peer");
                // raw with echo=0 passes bytes through unchanged and sends nothing back to the
                // writer.
                _socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + _port + " pty,raw,echo=0,link=" + _port + ".peer") { UseShellExecute = false });
                // Waits at most 100 × 50 ms = 5 s for both links; if they never appear, opening
                // the peer stream throws.
                for (var waited = 0; waited < 100 && !(File.Exists(_port) && File.Exists(_port + ".peer")); waited++)
                    Thread.Sleep(50);
                // A buffer size of 1 turns off FileStream buffering, so the device's replies reach
                // the line as soon as they are written.
                Device = new FileStream(_port + ".peer", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }

            /// <summary>The device's end of the line.</summary>
            public FileStream Device { get; }

            /// <summary>
            /// A pty read can return fewer bytes than asked for, so the loop keeps reading until
            /// count bytes have arrived. The 10-second wait fails the test if the program sends too
            /// little.
            /// </summary>
            public byte[] Read(int count)
            {
                var bytes = new byte[count];
                var read = Task.Run(() => { for (var n = 0; n < count; ) n += Device.Read(bytes, n, count - n); });
                Assert.True(read.Wait(10000));
                return bytes;
            }

            /// <summary>
            /// Stops socat first, then closes the device end and deletes both links.
            /// </summary>
            public void Dispose()
            {
                _socat.Kill();
                _socat.WaitForExit();
                Device.Dispose();
                File.Delete(_port);
                File.Delete(_port + ".peer");
            }
        }

        /// <summary>
        /// Separate numbers give each test its own COM link names.
        /// </summary>
        private const int ScalePort = 97;
        private const int DispenserPort = 96;

        /// <summary>
        /// The device side runs on a task: it expects the two bytes "W\r" and then writes the
        /// reply. GetWeight runs on the test thread against the same COM port.
        /// </summary>
        private static decimal WeighWithTheScaleAnswering(string reply)
        {
            using (var cable = new SerialCable(ScalePort))
            {
                var answered = Task.Run(() =>
                {
                    Assert.Equal("W\r", Encoding.ASCII.GetString(cable.Read(2)));
                    var bytes = Encoding.ASCII.GetBytes(reply);
                    cable.Device.Write(bytes, 0, bytes.Length);
                });
                try
                {
                    return new WeighTronixScaleProtocol().GetWeight(new Renrotec.DAL.DTO.Configuration.Scale { ComPort = ScalePort });
                }
                finally
                {
                    // Waiting here lets a failed assertion on the device side surface, since Wait
                    // rethrows the task's exception.
                    answered.Wait(10000);
                }
            }
        }

        [Fact]
        public void Scale_WeightIsReadFromTheScalesReplyOnItsSerialLine()
        {
            Assert.Equal(2.50m, WeighWithTheScaleAnswering("\n   2.50lb\r\nS00\r\x03"));
        }

        [Fact]
        public void Scale_InMotionFaultsInsteadOfGivingTheWeight()
        {
            // Only the status field differs from the reply above, S10 instead of S00, and with it
            // GetWeight throws a fault carrying the in-motion reason.
            var fault = Assert.Throws<FaultException<RenrotecScaleException>>(() => WeighWithTheScaleAnswering("\n   2.50lb\r\nS10\r\x03"));

            Assert.Equal(CommonResource.faultreason_scale_is_in_motion, fault.Message);
        }

        /// <summary>Under Mono the T-Flex dispenser never gets to its amount frame (README, Known limits): this shows the pairing and the reset.</summary>
        [Fact]
        public void CoinDispenser_DispensingForADeviceResetsTheDispenserPairedWithItInTheConfiguration()
        {
            // Recreates the configuration database from scratch so that only the dispenser and
            // till below exist.
            File.Delete(ConfigurationDatabaseParameters.Instance.ConnectionString);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            var till = Guid.NewGuid();
            using (var db = new RenrotecModelContainer())
            {
                // Putting the till in the dispenser's Devices collection is what pairs the two in
                // the configuration.
                db.CoinDispensers.Add(new CoinDispenser
                {
                    CoinDispenserId = Guid.NewGuid(), Name = "T-Flex 1", ComPort = DispenserPort,
                    Devices = new List<Device> { new Device { DeviceId = till, Name = "Till 1", DeviceConfigurationId = Guid.NewGuid(), ApplicationConfigurationId = Guid.NewGuid() } }
                });
                db.SaveChanges();
            }

            using (var cable = new SerialCable(DispenserPort))
            {
                var container = new UnityContainer();
                CyvoFen.OrderEntry.CoinDispenserManagement.UnityConfiguration.Configure(container);
                // The DAL registers its types on the first container only (maybe an earlier test's).
                var dal = (IUnityContainer)typeof(Renrotec.DAL.UnityConfiguration).GetField("_container", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                // Copies only mappings from interface or base types to other types in Renrotec.DAL
                // namespaces; registrations that map a type to itself are left out.
                foreach (var registration in dal.Registrations.Where(r => r.RegisteredType.Namespace.StartsWith("Renrotec.DAL") && r.MappedToType != r.RegisteredType).ToList())
                    container.RegisterType(registration.RegisteredType, registration.MappedToType, registration.Name);
                var manager = container.Resolve<ICoinDispenserManager>();
                try
                {
                    // The command names the till, not the dispenser, so the manager has to find
                    // the dispenser paired with it and write to that dispenser's port.
                    manager.DispenseCoins(new DispenseByAmountCommand(till, 150));

                    Assert.Equal(new byte[] { 0x04, 0x43, 0x72, 0x05 }, cable.Read(4));
                }
                finally
                {
                    // Registers an empty set of dispensers, leaving the manager with none once the
                    // test ends, even when the assert fails.
                    manager.RegisterCoinDispensers(new CoinDispenser[0]);
                }
            }
        }
    }
}
