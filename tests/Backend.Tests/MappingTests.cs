/*
 * Checks AutoMapper's record-to-DTO maps: the renamed and converted members of AdjustmentReason,
 * the two-way Site map, and how Device maps its NICs but not its locations. xUnit builds a new
 * instance for each test, so the constructor calls CreateMaps before every one.
 */
using System;
using System.Linq;
using AutoMapper;
using Renrotec.DAL.ObjectRelationalMapper;
using Xunit;
using Dto = Renrotec.DAL.DTO;

namespace Backend.Tests
{
    /// <summary>
    /// The record-to-DTO maps that the services register at start (AutoMapperFactory.CreateMaps).
    /// </summary>
    public class MappingTests
    {
        public MappingTests()
        {
            AutoMapperFactory.CreateMaps();
        }

        [Fact]
        public void AdjustmentReason_FillsTheRenamedMembersFromTheRecord()
        {
            var id = Guid.NewGuid();
            var record = new Renrotec.DAL.AdjustmentReason
            {
                AdjustmentReasonID = id,
                Description = "Manager comp",
                IsSystemGenerated = true,
                Memo = 2,
                DefaultAmount = null,
                AdjustmentType = new Renrotec.DAL.AdjustmentType { EnumName = "Comp" }
            };

            // IsSystemGenerated lands in IsProgramAdjustment, the EnumName text Comp in the
            // AdjustmentType enum, Memo 2 in the Required memo type, and a null DefaultAmount in
            // 0.
            var dto = Mapper.Map<Renrotec.DAL.AdjustmentReason, Dto.AdjustmentReason>(record);

            Assert.Equal(id, dto.AdjustmentReasonId);
            Assert.Equal("Manager comp", dto.Description);
            Assert.True(dto.IsProgramAdjustment);
            Assert.Equal(Dto.AdjustmentType.Comp, dto.AdjustmentType);
            Assert.Equal(Dto.AdjustmentReasonMemoType.Required, dto.MemoType);
            Assert.Equal(0m, dto.DefaultAmount);
        }

        [Fact]
        public void Site_PairsPhoneWithPhoneNumberBothWays_AndCopiesTimeZoneOnlyWhenRead()
        {
            var record = new Renrotec.DAL.Site { SiteId = Guid.NewGuid(), Name = "Main St", Phone = "555-0100", TimeZoneId = "Eastern Standard Time" };

            var dto = Mapper.Map<Renrotec.DAL.Site, Dto.Sites.Site>(record);
            Assert.Equal("555-0100", dto.PhoneNumber);
            Assert.Equal("Eastern Standard Time", dto.BclTimeZoneId);

            // Maps back onto an existing record. PhoneNumber goes to Phone and Name comes from the
            // DTO, but TimeZoneId keeps the record's UTC.
            dto.PhoneNumber = "555-0199";
            var back = new Renrotec.DAL.Site { TimeZoneId = "UTC" };
            Mapper.Map(dto, back);
            Assert.Equal("555-0199", back.Phone);
            Assert.Equal("Main St", back.Name);
            Assert.Equal("UTC", back.TimeZoneId);
        }

        [Fact]
        public void Device_MapsItsNicsThroughTheNicMap_AndLeavesLocationsUnset()
        {
            var device = new Renrotec.DAL.Device { DeviceId = Guid.NewGuid(), Name = "POS 1" };
            device.DeviceLocations.Add(new Renrotec.DAL.DeviceLocation());
            device.DeviceNics.Add(new Renrotec.DAL.DeviceNic { MacAddress = "00:11:22:33:44:55", DeviceId = device.DeviceId, Device = device });

            // DeviceLocations comes back null even though the record has a location. Each NIC
            // becomes a Dto DeviceNic with its MAC address and device id.
            var dto = Mapper.Map<Renrotec.DAL.Device, Dto.Configuration.Device>(device);

            Assert.Null(dto.DeviceLocations);
            var nic = Assert.Single(dto.DeviceNics);
            Assert.IsType<Dto.Configuration.DeviceNic>(nic);
            Assert.Equal("00:11:22:33:44:55", nic.MacAddress);
            Assert.Equal(device.DeviceId, nic.DeviceId);
        }
    }
}
