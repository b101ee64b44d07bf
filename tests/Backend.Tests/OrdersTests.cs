using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CyvoFen.Framework.Core.Serialization.Contracts;
using CyvoFen.OrderEntry.CalculationEngine;
using Newtonsoft.Json.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Offers;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OfferManagement;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Handlers.WebOrdering.Sites;
using Renrotec.OrderManagement.Services.Menus.Contract;
using Unity;
using Xunit;
using ConfigurationProgram = Renrotec.DAL.DTO.Configuration.Program;
using MenuItem = Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures.MenuItem;
using ProgramQualifier = Renrotec.DAL.DTO.Configuration.ProgramQualifier;
using Qualifier = Renrotec.DAL.DTO.Configuration.Qualifier;
using QualifierMenuItem = Renrotec.DAL.DTO.Configuration.QualifierMenuItem;

namespace Backend.Tests
{
    public class OrdersTests
    {
        private static readonly Guid DiscountId = Guid.NewGuid();

        private static OrderEntryConfiguration Configuration()
        {
            var config = OrderEntryConfiguration.Instance;
            config.Definitions.AdjustmentReasons = new Dictionary<Guid, AdjustmentReason>
            {
                { DiscountId, new AdjustmentReason { AdjustmentReasonId = DiscountId, AdjustmentType = AdjustmentType.Discount, ExternalCode = 4711, DefaultAmount = 2.50m } }
            };
            // As the host configures the calculation engine (the first configuration stays).
            var container = new UnityContainer();
            container.RegisterInstance(new CheckCalculationHandler(config));
            CyvoFen.OrderEntry.CalculationEngine.UnityConfiguration.Configure(container);
            return config;
        }

        private static OrderItem Item(decimal price, decimal quantity)
        {
            var item = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Guid.NewGuid(), Price = price, Quantity = quantity };
            item.Taxes.Add(new OrderItemTax { TaxId = Guid.NewGuid(), TaxRate = 0.10m });
            return item;
        }

        private class Menu : ICachedMenuService
        {
            public CachedMenu Value;
            public CachedMenu GetMenu() => Value;
        }

        private class NoSerializer : ISerializer
        {
            public Stream Serialize<T>(T value) => throw new NotSupportedException();
            public T Deserialize<T>(Stream stream) => throw new NotSupportedException();
            public T Deserialize<T>(string serializedValue) => throw new NotSupportedException();
        }

        [Fact]
        public void WebOrder_SitesMenuItems_AnswersTheRequestedItemsOfTheCachedMenu()
        {
            var burger = new MenuItem { MenuItemId = Guid.NewGuid(), Name = "Burger" };
            var fries = new MenuItem { MenuItemId = Guid.NewGuid(), Name = "Fries" };
            var menu = new Menu { Value = new CachedMenu { RenrotecMenuConfiguration = new RenrotecMenuConfiguration { DataDefinitions = new RenrotecDataDefinitions { MenuItems = new MenuItems { MenuItem = new[] { burger, fries } } } } } };
            var manager = new WebOrderManager(new IWebOrderHandler[] { new SiteMenuItemsHandler(menu) }, new NoSerializer(), null);

            var response = manager.GetResponse(new WebOrderingRequest { Type = "sites/menuItems", Data = new JArray(fries.MenuItemId.ToString()) });

            Assert.True(response.Success);
            Assert.Equal(new[] { "Fries" }, ((MenuItem[])response.Data).Select(m => m.Name));

            // A request type no handler is registered for is not answered.
            Assert.False(manager.GetResponse(new WebOrderingRequest { Type = "sites/nothing" }).Success);
            // A menu without that part fails the request with a message instead of throwing.
            menu.Value = new CachedMenu();
            var failed = manager.GetResponse(new WebOrderingRequest { Type = "sites/menuItems" });
            Assert.False(failed.Success);
            Assert.NotNull(failed.ErrorMessage);
        }

        [Fact]
        public void Item_UpdateSubtotal_PricesTheItemAndItsTax()
        {
            Configuration();
            var item = Item(5.00m, 2m);

            item.UpdateSubtotal();

            Assert.Equal(10.00m, item.ExtendedPrice);
            Assert.Equal(1.00m, item.Tax);
        }

        [Fact]
        public void Coupon_OfferCodeNamingAnAdjustmentReason_IsValidatedAndRedeemedOffline()
        {
            var offers = new OfferManager(Configuration());
            var itemIds = new[] { Guid.NewGuid() };

            var valid = offers.ValidateOffer(CancellationToken.None, Guid.Empty, Guid.Empty, new ValidateOfferRequest { OfferCode = "SAVE", AdjustmentReasonExternalCode = "4711" }).Result;
            var redeemed = offers.RedeemOffer(CancellationToken.None, Guid.Empty, Guid.Empty, new RedeemOfferRequest { OfferCode = "SAVE", AdjustmentReasonExternalCode = "4711", CheckNumber = 12, OrderItemIds = itemIds }).Result;

            Assert.True(valid.IsRedeemable && valid.IsOfflineValidation);
            Assert.Equal(DiscountId, valid.AdjustmentReasonId);
            Assert.NotNull(redeemed.OfflineOfferRedemptionId);
            var adjustment = redeemed.Adjustments.Single();
            Assert.Equal(DiscountId, adjustment.AdjustmentReasonId);
            Assert.Equal(2.50m, adjustment.RedeemAmount);
            Assert.Equal(itemIds, adjustment.EligibleOrderItemIds);

            // A code that names no reason is refused, and redeeming it gives no adjustments.
            var unknown = offers.ValidateOffer(CancellationToken.None, Guid.Empty, Guid.Empty, new ValidateOfferRequest { OfferCode = "NOPE", AdjustmentReasonExternalCode = "99" }).Result;
            Assert.False(unknown.IsRedeemable);
            Assert.Equal(0, unknown.RemainingUsageCount);
            Assert.Null(offers.RedeemOffer(CancellationToken.None, Guid.Empty, Guid.Empty, new RedeemOfferRequest { OfferCode = "NOPE", AdjustmentReasonExternalCode = "99" }).Result.Adjustments);
        }

        [Fact]
        public void Program_QualifiesOnlyItemsOfItsQualifierAndNotItsExclusions()
        {
            var config = Configuration();
            var burger = Item(8m, 1m);
            var soda = Item(2m, 1m);
            var fries = Item(3m, 1m);
            var qualifier = new Qualifier
            {
                QualifierMenuItems = new List<QualifierMenuItem> { new QualifierMenuItem { MenuItemId = burger.MenuItemId }, new QualifierMenuItem { MenuItemId = soda.MenuItemId } },
                QualifierMenuItemExclusions = new List<Renrotec.DAL.DTO.Configuration.QualifierMenuItemExclusion> { new Renrotec.DAL.DTO.Configuration.QualifierMenuItemExclusion { MenuItemId = soda.MenuItemId } }
            };
            var program = new ConfigurationProgram { ProgramId = Guid.NewGuid(), Name = "Burger club" };
            program.ProgramQualifiers.Add(new ProgramQualifier { Qualifier = qualifier });
            config.Definitions.Programs = new Dictionary<Guid, ConfigurationProgram> { { program.ProgramId, program } };

            var available = new QualifierEngine(config).GetAvailableProgramsForOrderItems(new List<OrderItem> { burger, soda, fries });
            var none = new QualifierEngine(config).GetAvailableProgramsForOrderItems(new List<OrderItem> { fries });
            config.Definitions.Programs = new Dictionary<Guid, ConfigurationProgram>();

            var found = available.Single();
            Assert.Equal(program.ProgramId, found.ProgramId);
            Assert.Equal(new[] { burger.OrderItemId }, found.QualifyingOrderItemIds);
            Assert.Empty(none);
        }
    }
}
