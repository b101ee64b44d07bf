/*
 * Checks several backend managers. It covers NumberGeneratorService sequences across a reload, at
 * their maximum and under concurrent callers, a round trip through AuditLogSessionQueue, and
 * PricingManager's price for an item with a half-placed component and a percent serving option.
 * InMemoryMenu serves the three DAL lookups that PricingManager takes, from dictionaries the test
 * fills before pricing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Audit;
using Renrotec.DAL;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.FileUpdateQueue;
using Renrotec.PricingEngine;
using Renrotec.TransactionManagement;
using Xunit;

namespace Backend.Tests
{
    public class ManagersTests
    {
        [Fact]
        public void NumberGenerator_GoesOnAfterRestart_AndWrapsAtItsMaximum()
        {
            // GetNextNumber stores the sequence, so a fresh NumberSequenceRepository reading it
            // back must continue at first + 1.
            var first = NumberGeneratorService.GetNextNumber(NumberSequenceRange.KitchenOrderNumber);
            // A new repository reads only what was stored, as after a restart.
            var stored = new NumberSequenceRepository().Retrieve(NumberSequenceRange.KitchenOrderNumber);
            Assert.Equal(first + 1, stored.GetNext());

            // With Current stored at 99999, the next call hands out 99999 itself and the one after
            // wraps to 1. Current therefore holds the number to be given out next.
            new NumberSequenceRepository().Save(NumberSequenceRange.PayerId, new NumberSequence("PayerId", 1, 99999, 1) { Current = 99999 });
            Assert.Equal(99999, NumberGeneratorService.GetNextNumber(NumberSequenceRange.PayerId));
            Assert.Equal(1, NumberGeneratorService.GetNextNumber(NumberSequenceRange.PayerId));
        }

        [Fact]
        public void NumberGenerator_GivesEachOfSeveralTerminalsItsOwnCheckNumber()
        {
            var numbers = new System.Collections.Concurrent.ConcurrentBag<int>();
            // Four threads each take 25 check numbers. 100 distinct values means no number was
            // handed to two callers.
            var terminals = Enumerable.Range(0, 4).Select(_ => new System.Threading.Thread(() =>
            {
                for (var i = 0; i < 25; i++) numbers.Add(NumberGeneratorService.GetNextNumber(NumberSequenceRange.Check));
            })).ToList();
            terminals.ForEach(t => t.Start());
            terminals.ForEach(t => t.Join());
            Assert.Equal(100, numbers.Distinct().Count());
        }

        [Fact]
        public void AuditLogQueue_StoresAQueuedSessionInItsFileAndReadsItBack()
        {
            var eventId = Guid.NewGuid();
            var sessionId = Guid.NewGuid();
            // Items are added under their event id. The read-back filters on this test's new
            // EventId, so anything already in the queue does not affect it.
            AuditLogSessionQueue.Instance.AddItem(eventId, new AuditLogSession
            {
                EventId = eventId,
                AuditLogSessionHeaders = new List<AuditLogSessionHeader>
                {
                    new AuditLogSessionHeader
                    {
                        SessionId = sessionId,
                        CheckNumber = 42,
                        AuditLogSessionDetails = new List<AuditLogSessionDetail> { new AuditLogSessionDetail { Action = "Payment Applied", Amount = 12.5m } }
                    }
                }
            });

            var header = AuditLogSessionQueue.Instance.GetItems().Single(s => s.EventId == eventId).AuditLogSessionHeaders.Single();
            Assert.Equal(sessionId, header.SessionId);
            Assert.Equal(42, header.CheckNumber);
            Assert.Equal("Payment Applied", header.AuditLogSessionDetails.Single().Action);
            Assert.Equal(12.5m, header.AuditLogSessionDetails.Single().Amount);
        }

        [Fact]
        public void PricingManager_PricesAnOrderItemFromBaseHalfComponentAndPercentServingOption()
        {
            var menu = new InMemoryMenu();
            var menuItem = new MenuItem { MenuItemId = Guid.NewGuid() };
            // Base price 8.00 comes from the item's single pricing level.
            menuItem.PricingLevelJunctions.Add(new PricingLevelJunction { PricingLevel = new PricingLevel { Price = 8.00 } });
            menu.MenuItems[menuItem.MenuItemId] = menuItem;
            // The cheese has a layer-1 and a layer-2 price; a single cheese uses layer 1.
            var cheese = new Component { ComponentId = Guid.NewGuid(), ComponentCategoryId = Guid.NewGuid(), PricingLevelJunctions = new List<PricingLevelJunction>
            {
                new PricingLevelJunction { PricingLevel = new PricingLevel { Layer = 1, Price = 1.00 } },
                new PricingLevelJunction { PricingLevel = new PricingLevel { Layer = 2, Price = 1.50 } }
            } };
            menu.Components[cheese.ComponentId] = cheese;
            var large = new ServingOption { ServingOptionId = Guid.NewGuid(), ChangeMenuItemTotalPriceByPct = 0.10 };
            menu.ServingOptions[large.ServingOptionId] = large;

            var orderItem = new OrderItem { MenuId = Guid.NewGuid(), MenuItemId = menuItem.MenuItemId };
            orderItem.Components.Add(new OrderItemComponent { ComponentId = cheese.ComponentId, PlacementLocation = PlacementLocationTag.Left });
            orderItem.ServingOptions.Add(new OrderItemServingOption { ServingOptionId = large.ServingOptionId });

            // One InMemoryMenu serves as the item, component and serving-option DAL.
            var priced = new PricingManager(menu, menu, menu).PriceByOrderItem(orderItem);

            // Half of the one-layer cheese price, then 10% on the whole subtotal.
            Assert.Equal(0.50m, priced.Components.Single().Price);
            // Worked: 8.00 + 0.50 = 8.50, plus 10% (0.85) gives 9.35.
            Assert.Equal(9.35m, priced.Price);
        }

        /// <summary>
        /// The dictionary indexers throw KeyNotFoundException for an id the test did not add, so an
        /// unexpected lookup fails at once.
        /// </summary>
        private class InMemoryMenu : IMenuItemDal, IComponentDal, IServingOptionDal
        {
            public readonly Dictionary<Guid, MenuItem> MenuItems = new Dictionary<Guid, MenuItem>();
            public readonly Dictionary<Guid, Component> Components = new Dictionary<Guid, Component>();
            public readonly Dictionary<Guid, ServingOption> ServingOptions = new Dictionary<Guid, ServingOption>();

            public MenuItem SelectRecordById(Guid id) => MenuItems[id];
            public MenuItem GetSiteMenuItem(Guid menuItemId, Guid siteId) => MenuItems[menuItemId];
            /// <summary>
            /// SelectRecordById differs only by return type across the three interfaces, so the
            /// component and serving-option versions must be explicit interface implementations.
            /// </summary>
            Component IComponentDal.SelectRecordById(Guid id) => Components[id];
            ServingOption IServingOptionDal.SelectRecordById(Guid id) => ServingOptions[id];
        }
    }
}
