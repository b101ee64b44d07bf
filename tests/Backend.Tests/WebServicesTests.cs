using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            public readonly List<Resident> Residents = new List<Resident>();
            public readonly List<string> Asked = new List<string>();

            public IPmsAdapter GetCurrentPmsAdapter() => this;

            public Task<Resident> InquireByCardNumberAsync(string deviceName, string cardNumber)
            {
                Asked.Add(cardNumber);
                return Task.FromResult(Residents.FirstOrDefault(r => r.CardNumber == cardNumber));
            }

            public Task<IEnumerable<Resident>> InquireByRoomAsync(string deviceName, string roomNumber)
            {
                Asked.Add(roomNumber);
                return Task.FromResult(Residents.Where(r => r.RoomNumber == roomNumber));
            }

            public Task<RoomChargeResult> PostRoomChargeAsync(string deviceName, Check check, Payment payment, PaymentOption options) => throw new NotSupportedException();
            public Task<RoomChargeResult> VoidRoomChargeAsync(string deviceName, Check check, Payment payment, PaymentOption options) => throw new NotSupportedException();
            public void Dispose() { }
        }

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

        [Fact]
        public void DeviceService_KnowsARegisteredDeviceOnly()
        {
            File.Delete(ConfigurationDatabaseParameters.Instance.ConnectionString);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            var deviceId = Guid.NewGuid();
            using (var db = new RenrotecModelContainer())
            {
                db.Devices.Add(new Device { DeviceId = deviceId, Name = "POS 1", DeviceConfigurationId = Guid.NewGuid(), ApplicationConfigurationId = Guid.NewGuid() });
                db.SaveChanges();
            }
            var service = new DeviceService();

            Assert.True(service.IsKnownDevice(deviceId));
            Assert.False(service.IsKnownDevice(Guid.NewGuid()));
        }
    }
}
