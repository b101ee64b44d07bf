/*
 * Unit tests of three DAL pieces that need no database. They cover the AutoMapper map from the
 * DayPart entity to its DTO, how a payments Check applies a list of updated order items, and a
 * Cashout's round trip through its data-store form followed by a job adjustment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.MoneyManagement;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.DAL.ObjectRelationalMapper;
using Xunit;
using DtoDayPart = Renrotec.DAL.DTO.MenuItems.DayPart;

namespace Backend.Tests
{
    public class DalTests
    {
        [Fact]
        public void DayPartMap_TurnsDowBitsIntoDaysAndKeepsTimes()
        {
            // Registers the maps on AutoMapper's static Mapper, which Mapper.Map below depends on.
            AutoMapperFactory.CreateMaps();
            var entity = new Renrotec.DAL.DayPart
            {
                DayPartId = Guid.NewGuid(),
                Name = "Lunch",
                DOW = 1 | 4 | 64,
                StartTime = new DateTime(2020, 1, 1, 11, 30, 0),
                EndTime = new DateTime(2020, 1, 1, 14, 0, 0),
            };

            // DOW is 1 | 4 | 64 = 69. The expected days show that bit (1 << (int)day) selects the
            // day: 1 selects Sunday (0), 4 selects Tuesday (2) and 64 selects Saturday (6).
            var dto = AutoMapper.Mapper.Map<Renrotec.DAL.DayPart, DtoDayPart>(entity);

            Assert.Equal(new List<DayOfWeek> { DayOfWeek.Sunday, DayOfWeek.Tuesday, DayOfWeek.Saturday }, dto.DaysOfWeek);
            Assert.Equal(11, dto.StartTimeOfDay.Hour);
            Assert.Equal(30, dto.StartTimeOfDay.Minute);
            // The entity has no date range, so the DTO's range is expected to stay open, from
            // MinValue to MaxValue.
            Assert.Equal(DateTime.MinValue, dto.StartDate);
            Assert.Equal(DateTime.MaxValue, dto.EndDate);
        }

        [Fact]
        public void CheckUpdate_WithAnItemNotOnTheCheck_ChangesNoItem()
        {
            var check = new Renrotec.DAL.DTO.Payments.Check();
            var fries = new OrderItem { OrderItemId = Guid.NewGuid(), DisplayName = "Fries", Quantity = 1 };
            check.OrderItems.Add(fries);
            var moreFries = new OrderItem { OrderItemId = fries.OrderItemId, DisplayName = "Fries", Quantity = 2 };

            // One id in the list is not on the check, so Update returns false and leaves the
            // original instance in place: the update takes effect all at once or not at all.
            Assert.False(check.Update(new List<OrderItem> { moreFries, new OrderItem { OrderItemId = Guid.NewGuid(), Quantity = 1 } }));
            Assert.Same(fries, check.GetOrderItemList().Single());

            // With only the known id, Update returns true and the check now holds the new instance
            // itself rather than a merged copy.
            Assert.True(check.Update(new List<OrderItem> { moreFries }));
            Assert.Same(moreFries, check.GetOrderItemList().Single());
        }

        [Fact]
        public void Cashout_StoredAndAdjusted_KeepsItsDataAndRecordsTheChange()
        {
            var jobId = Guid.NewGuid();
            var cashout = Cashout.Create(DateTime.Today, 7, Guid.NewGuid(), jobId, Guid.NewGuid(), Guid.NewGuid(),
                100m, 90m, 80m, 8m, 0m, new TipShareData(), CashoutType.Partial);
            // The stored form carries the cashout's id, and its punch-in id comes from
            // ClockInPunchId, as the asserts check.
            var stored = cashout.ToDataStoreCashout(Guid.NewGuid(), Guid.NewGuid());

            // The cashout is rebuilt from the serialized CashoutData string, so the asserts below
            // also prove the serialization round trip.
            var restored = stored.CashoutData.DeserializeCashoutData();
            var newJobId = Guid.NewGuid();
            // Moves the cashout to newJobId with a tip share of 5. It records one adjustment
            // holding the old job and the old tip share of 8, while the qualifying sales of 80 are
            // left unchanged.
            restored.AdjustJob(Guid.NewGuid(), Guid.NewGuid(), newJobId, 5m);

            Assert.Equal(cashout.CashoutId, stored.CashoutId);
            Assert.Equal(cashout.ClockInPunchId, stored.PunchInId);
            Assert.Equal(80m, restored.TipShareQualifyingSales);
            Assert.Equal(newJobId, restored.JobId);
            Assert.Equal(5m, restored.TipShareAmount);
            var adjustment = restored.CashoutAdjustments.Single();
            Assert.Equal(jobId, adjustment.JobIdBeforeAdjustment);
            Assert.Equal(8m, adjustment.TipShareAmountBeforeAdjustment);
            Assert.False(adjustment.Deleted);
        }
    }
}
