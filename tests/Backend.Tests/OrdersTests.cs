/*
 * Integration tests for the order side of the point-of-sale backend. Most tests go through one
 * lazily built host (Pos, reached through Program), which connects to Redis on localhost and puts
 * every module's Unity configuration on one container. It points the kitchen at a fresh MSMQ queue
 * and assembles an OrderManager by hand. Those tests open their own session and check, add items,
 * then assert on totals, taxes, adjustments, splits, kitchen messages and web-order responses.
 * Other tests build an offer manager, qualifier engine or web-order manager directly. State shared
 * between tests includes OrderEntryConfiguration.Instance, CacheManager.Instance and the static
 * ids below.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Messaging;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CyvoFen.Framework.Core.Serialization.Contracts;
using CyvoFen.OrderEntry.CalculationEngine;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Hubs;
using Newtonsoft.Json.Linq;
using Renrotec.CacheManagement;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Offers;
using Renrotec.DAL.DTO.OrderItems;
using Setting = Renrotec.DAL.DTO.Configuration.Setting;
using SubsystemSetting = Renrotec.DAL.DTO.Configuration.SubsystemSetting;
using SystemSetting = Renrotec.DAL.DTO.Configuration.SystemSetting;
using Renrotec.DAL.DTO.Payments;
using Renrotec.KitchenEngine.KitchenManagement;
using KitchenCheck = Renrotec.QSRLibrary.Data.KitchenCheck;
using KitchenItem = Renrotec.QSRLibrary.Data.KitchenItem;
using Renrotec.OfferManagement;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Handlers.WebOrdering.Sites;
using Renrotec.OrderManagement.Services.Menus.Contract;
using Renrotec.SessionManagement;
using Renrotec.TableManagement;
using Renrotec.TableManagement.Handlers.Contracts;
using Renrotec.WebServices.SignalR;
using StackExchange.Redis;
using Unity;
using Unity.Injection;
using Xunit;
using ConfigurationProgram = Renrotec.DAL.DTO.Configuration.Program;
using MenuItem = Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures.MenuItem;
using ConfiguredMenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using Tax = Renrotec.DAL.DTO.MenuItems.Tax;
using ProgramQualifier = Renrotec.DAL.DTO.Configuration.ProgramQualifier;
using Qualifier = Renrotec.DAL.DTO.Configuration.Qualifier;
using QualifierMenuItem = Renrotec.DAL.DTO.Configuration.QualifierMenuItem;

namespace Backend.Tests
{
    /// <summary>
    /// Every test runs with the StartedCache class fixture, and Pos-based tests share one
    /// OrderManager. Each of those tests opens its own session and check, so items added by one
    /// test do not show up on another test's check.
    /// </summary>
    public class OrdersTests : IClassFixture<StartedCache>
    {
        /// <summary>
        /// These ids are created once per test run. They tie the adjustment reasons from
        /// Configuration and the menu items from Pos to the values that the tests pass in and
        /// assert on.
        /// </summary>
        private static readonly Guid DiscountId = Guid.NewGuid();
        private static readonly Guid ItemDiscountId = Guid.NewGuid();
        private static readonly Guid CouponId = Guid.NewGuid();
        private static readonly Guid BurgerId = Guid.NewGuid();
        private static readonly Guid FriesId = Guid.NewGuid();
        /// <summary>
        /// FryerId is the prep category of the configured Fries item and also the PrepCategoryId
        /// the kitchen test writes to the database and cache, so all three refer to the same
        /// category.
        /// </summary>
        private static readonly Guid FryerId = Guid.NewGuid();

        /// <summary>
        /// Returns the shared singleton configuration after replacing its adjustment reasons with
        /// three: a discount with external code 4711 and default 2.50, an item-type reason, and an
        /// order-type coupon with code 815 and default 1.00. Each call drops any reason another
        /// test added, such as the combo test's 10% reason.
        /// </summary>
        private static OrderEntryConfiguration Configuration()
        {
            var config = OrderEntryConfiguration.Instance;
            // The included and excluded id lists are set to empty lists on the item and coupon
            // reasons. The discount reason is left with whatever its constructor gives.
            config.Definitions.AdjustmentReasons = new Dictionary<Guid, AdjustmentReason>
            {
                { DiscountId, new AdjustmentReason { AdjustmentReasonId = DiscountId, AdjustmentType = AdjustmentType.Discount, ExternalCode = 4711, DefaultAmount = 2.50m } },
                { ItemDiscountId, new AdjustmentReason { AdjustmentReasonId = ItemDiscountId, AdjustmentType = AdjustmentType.Item, IncludedMenuItemCategoryIds = new List<Guid>(), ExcludedMenuItemIds = new List<Guid>() } },
                { CouponId, new AdjustmentReason { AdjustmentReasonId = CouponId, AdjustmentType = AdjustmentType.Order, ExternalCode = 815, DefaultAmount = 1.00m, IncludedMenuItemCategoryIds = new List<Guid>(), ExcludedMenuItemIds = new List<Guid>() } }
            };
            // As the host configures the calculation engine (the first configuration stays).
            var container = new UnityContainer();
            // The container is local to this call and is never returned. Only the registration it
            // takes, and the engine configuration run over it, affect anything after this method.
            container.RegisterInstance(new CheckCalculationHandler(config));
            CyvoFen.OrderEntry.CalculationEngine.UnityConfiguration.Configure(container);
            return config;
        }

        /// <summary>
        /// Builds a loose item with fresh ids and one 10% tax, so it matches no configured menu
        /// item. For example, Item(5.00m, 2m) should price at 10.00 with 1.00 tax, as
        /// Item_UpdateSubtotal asserts.
        /// </summary>
        private static OrderItem Item(decimal price, decimal quantity)
        {
            var item = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Guid.NewGuid(), Price = price, Quantity = quantity };
            item.Taxes.Add(new OrderItemTax { TaxId = Guid.NewGuid(), TaxRate = 0.10m });
            return item;
        }

        /// <summary>
        /// Stub menu service that returns whatever Value holds at the moment of the call. A test
        /// can replace Value between requests to change the menu the handler sees.
        /// </summary>
        private class Menu : ICachedMenuService
        {
            public CachedMenu Value;
            public CachedMenu GetMenu() => Value;
        }

        /// <summary>
        /// Every member throws NotSupportedException. It only fits web-order managers whose
        /// requests never reach the serializer.
        /// </summary>
        private class NoSerializer : ISerializer
        {
            public Stream Serialize<T>(T value) => throw new NotSupportedException();
            public T Deserialize<T>(Stream stream) => throw new NotSupportedException();
            public T Deserialize<T>(string serializedValue) => throw new NotSupportedException();
        }

        /// <summary>
        /// The order side as 070 wires it: the modules' Unity configurations on one container, the
        /// host's own registrations, then AppState's OrderManager with the QSR kitchen behind MSMQ.
        /// Built once: each module keeps the first container it is configured with.
        /// </summary>
        private sealed class Pos
        {
            /// <summary>
            /// Built by hand in the constructor from resolved parts rather than resolved from the
            /// container itself.
            /// </summary>
            public readonly OrderManager Orders;
            public readonly IComboManager Combos;
            public readonly ISessionManager Sessions;
            /// <summary>
            /// Public so that tests and WebOrdering can resolve further services from the same
            /// registrations the host built.
            /// </summary>
            public readonly IUnityContainer Container = new UnityContainer();
            /// <summary>
            /// A private queue on the local machine with a new suffix for each run, so the kitchen
            /// test never reads messages left over from an earlier run.
            /// </summary>
            public readonly string KitchenQueue = @".\private$\OrdersTests.QSRKitchen." + Guid.NewGuid().ToString("N");

            /// <summary>
            /// Order matters here: configuration, object maps, Redis and kitchen settings come
            /// first. Then come the host's own registrations, the modules' configurations and the
            /// copied DAL mappings, and only then are the managers resolved.
            /// </summary>
            public Pos()
            {
                var config = Configuration();
                // The UTC time zone is set only when none is configured, so an existing zone is
                // kept.
                config.Restaurant.SystemTimeZone = config.Restaurant.SystemTimeZone ?? NodaTime.DateTimeZone.Utc;
                // Two configured items. Burger carries a 10% tax, which gives the 1.60 on 16.00
                // that the tax tests assert. Fries carries prep category FryerId with external
                // code 12, which is the kitchen department the submit test checks.
                config.Menu.MenuItems = new Dictionary<Guid, ConfiguredMenuItem>
                {
                    { BurgerId, new ConfiguredMenuItem { MenuItemId = BurgerId, Taxes = new List<Tax> { new Tax { TaxId = Guid.NewGuid(), TaxRate = 0.10m } } } },
                    { FriesId, new ConfiguredMenuItem { MenuItemId = FriesId, Name = "Fries", PrepCategory = new Renrotec.DAL.DTO.MenuItems.MenuItemPrepCategory { PrepCategoryId = FryerId, PrepTimeInSeconds = 180, ExternalCode = 12 } } }
                };
                // As RenrotecServices starts: the DAL's object maps, Redis and the business date on it.
                Renrotec.DAL.ObjectRelationalMapper.AutoMapperFactory.CreateMaps();
                // Needs a Redis server on localhost. If none answers, Connect throws and the
                // constructor fails.
                var redis = ConnectionMultiplexer.Connect("localhost");
                // Set only when no storage is in place yet, so a storage set earlier in the
                // process is kept.
                ApplicationSettings.BusinessDateStorage = ApplicationSettings.BusinessDateStorage ?? new RedisBusinessDateStorage(redis.GetDatabase());
                // Runs before any kitchen object below is created, so the per-run queue name is
                // already in the system settings.
                LoadKitchenSettings(KitchenQueue);

                // In the registrations below, ILoyalty resolves to null through its factory, and
                // OrderEntryConfiguration always resolves to the singleton instance.
                var container = Container;
                // What 070's UnityDependencyResolver and RenrotecServices register themselves (the
                // loyalty cloud client is not in the repository).
                container.RegisterInstance(new CyvoFen.OrderEntry.CalculationEngine.CheckCalculationHandler(config))
                    .RegisterInstance<ICacheManager>(CacheManager.Instance)
                    .RegisterInstance<IDatabase>(redis.GetDatabase())
                    .RegisterType<Renrotec.MemberManagement.ILoyalty>(new InjectionFactory(_ => null))
                    .RegisterType<OrderEntryConfiguration>(new InjectionFactory(_ => OrderEntryConfiguration.Instance));
                // The modules are configured after the host registrations, so whatever they
                // resolve can find the handler, cache manager, Redis database and configuration
                // registered above.
                Renrotec.OrderManagement.UnityConfiguration.Configure(container);
                Renrotec.OfferManagement.UnityConfiguration.Configure(container);
                Renrotec.SessionManagement.UnityConfiguration.Configure(container);
                Renrotec.TaxEngine.Management.UnityConfiguration.Configure(container);
                Renrotec.TeamManagement.UnityConfiguration.Configure(container);
                Renrotec.ConfigurationManagement.UnityConfiguration.Configure(container);
                Renrotec.TimeClockManagement.UnityConfiguration.Configure(container);
                CyvoFen.OrderEntry.ScannerManagement.UnityConfiguration.Configure(container);
                // The DAL registers its types on the first container only (maybe an earlier test's).
                var dal = (IUnityContainer)typeof(Renrotec.DAL.UnityConfiguration).GetField("_container", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // Reads the DAL's private static _container by reflection. It copies every mapping
                // in a DAL namespace whose target differs from its registered type, keeping the
                // name, which leaves out instance and self registrations. ToList takes a snapshot
                // first, which matters when dal is this same container.
                foreach (var registration in dal.Registrations.Where(r => r.RegisteredType.Namespace.StartsWith("Renrotec.DAL") && r.MappedToType != r.RegisteredType).ToList())
                    container.RegisterType(registration.RegisteredType, registration.MappedToType, registration.Name);

                Sessions = container.Resolve<ISessionManager>();
                var taxes = container.Resolve<Renrotec.TaxEngine.Management.ITaxEngineManager>();
                var offers = container.Resolve<Renrotec.OfferManagement.Contracts.IOfferManager>();
                // The adjustment manager is built by hand with null as its second argument and the
                // container's calculation handler.
                var adjustments = new AdjustmentManager(config, null, taxes, container.Resolve<CyvoFen.OrderEntry.CalculationEngine.CheckCalculationHandler>(), offers);
                // Registered before IComboManager is resolved and before WebOrdering registers
                // ICheckService, so both get this same instance.
                container.RegisterInstance<IAdjustmentManager>(adjustments);
                // The kitchen singleton goes both into the KitchenManager and straight into the
                // OrderManager, so the two work against one kitchen instance.
                var kitchen = Renrotec.KitchenEngine.QSRAdapter.KitchenSystem.Instance;
                Combos = container.Resolve<IComboManager>();
                // The second and fourth constructor arguments are null. The KitchenManager wraps a
                // custom-mode internal kitchen system with all three flags false.
                Orders = new OrderManager(config, null, adjustments, null,
                    container.Resolve<IQualifierEngine>(), container.Resolve<Renrotec.AdminManagement.IAdminManager>(),
                    container.Resolve<Renrotec.TransactionManagement.ITransactionManager>(), taxes,
                    container.Resolve<Renrotec.ConfigurationManagement.IConfigurationManager>(),
                    new KitchenManager(kitchen, new Renrotec.KitchenEngine.Internal.KitchenSystem(Renrotec.KitchenEngine.Transaction.PresentationMode.Custom, false, false, false), CacheManager.Instance),
                    container.Resolve<Renrotec.TeamManagement.ITeamManager>(), CacheManager.Instance, Combos, offers,
                    container.Resolve<CyvoFen.OrderEntry.ScannerManagement.IScannerManager>(), kitchen, Sessions);
            }

            /// <summary>
            /// A dine-in check opened on a new session at the cached table. The session's number
            /// would come from T-SQL (spRenrotec_GenerateNewTransactionNumber), so it is given here.
            /// </summary>
            public UserSession OpenCheck(out Check check, OrderType orderType = OrderType.DineIn)
            {
                var deviceId = Guid.NewGuid();
                // Uses the first cached location, so the cache must already hold at least one
                // location, or First throws.
                var locationId = CacheManager.Instance.CALSAVOJson.CacheData.Locations.First().LocationId;
                var session = UserSession.Create(deviceId, locationId, Guid.Empty, ApplicationSettings.GetCurrentBusinessDate(), 500);
                // Puts the session straight into SessionManager's private _sessionStore by calling
                // its Add method through reflection. Orders can then find it by SessionId.
                var store = typeof(SessionManager).GetField("_sessionStore", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Sessions);
                store.GetType().GetMethod("Add").Invoke(store, new object[] { session });
                // Random.Next(99) returns 0 to 98, so check numbers fall between 4200 and 4298.
                check = new Check { CheckId = Guid.NewGuid(), CheckNumber = 4200 + new Random().Next(99), OrderType = orderType };
                // Asserting here makes a refused check fail the calling test at once rather than
                // at a later step.
                Assert.True(Orders.AddCheck(session.SessionId, CacheTests.UserId, check, deviceId));
                return session;
            }

            /// <summary>A burger with cheese (a component), then a meal combo around a soda.</summary>
            public List<OrderItem> AddItems(UserSession session, Check check)
            {
                // Price 8 times quantity 2 gives an extended price of 16.00. The zero-priced
                // cheese component adds nothing.
                var burger = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = BurgerId, DisplayName = "Burger", MenuItemType = MenuItemType.Standard, Price = 8m, Quantity = 2 };
                burger.Components.Add(new OrderItemComponent { ComponentId = Guid.NewGuid(), Name = "Cheese", Price = 0m });
                // The soda gets a fresh menu item id with no configured taxes, which is why the
                // tax test expects 0 tax on it.
                var soda = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Guid.NewGuid(), DisplayName = "Soda", MenuItemType = MenuItemType.Standard, Price = 2m, Quantity = 1 };
                // Burger and soda are first added as standalone items. This puts burger at index 0
                // and soda at index 1 on the check.
                Orders.AddOrderItemToCheckAndSubmit(session.SessionId, session.DeviceId, check.CheckId, CacheTests.UserId, burger, false);
                Orders.AddOrderItemToCheckAndSubmit(session.SessionId, session.DeviceId, check.CheckId, CacheTests.UserId, soda, false);
                var meal = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Guid.NewGuid(), DisplayName = "Meal", MenuItemType = MenuItemType.Combo, Price = 1m, Quantity = 1 };
                // The parent link is set on the soda after it was added. The combo call then
                // receives meal and soda together, and the test reads back the soda's
                // ParentOrderItemId as the meal's id.
                soda.ParentOrderItemId = meal.OrderItemId;
                Combos.AddComboOrderItemToCheck(session.SessionId, session.DeviceId, check.CheckId, Guid.Empty, new List<OrderItem> { meal, soda }, CacheTests.UserId);
                // Callers index this list: items[0] is the burger and items[2] is the meal.
                return new List<OrderItem> { burger, soda, meal };
            }
        }

        /// <summary>
        /// The host is built on the first Program.Value and then shared by every test that uses it.
        /// Lazy with its default mode also keeps a constructor exception, so each later access
        /// throws that same exception again.
        /// </summary>
        private static readonly Lazy<Pos> Program = new Lazy<Pos>(() => new Pos());

        /// <summary>The QSR kitchen queue (MSMQ; RabbitMQ-backed under Mono) and the kitchen's presentation.</summary>
        private static void LoadKitchenSettings(string queue)
        {
            // Builds a system setting with a single "Kitchen" subsystem holding the queue name and
            // the presentation mode.
            var systemSetting = new SystemSetting();
            // Helper that turns name/value pairs into a subsystem whose Setting objects are keyed
            // by name.
            Action<string, Dictionary<string, string>> add = (name, values) => systemSetting.Subsystems.Add(name, new SubsystemSetting
            {
                Name = name,
                Settings = values.ToDictionary(p => p.Key, p => new Setting { Name = p.Key, Value = p.Value })
            });
            add("Kitchen", new Dictionary<string, string> { { "QSRKitchenAdapterQueue", queue }, { "PresentationMode", "Standard" } });
            // Installs the settings through the non-public SetSystemSettingForTest method. If that
            // method is not found, GetMethod returns null and the call throws
            // NullReferenceException.
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { systemSetting });
        }

        /// <summary>An adjustment of an item the session does not hold is still logged, with no name and the fallback quantity.</summary>
        [Fact]
        public void AuditLog_ItemAdjustmentOfAnItemNotInTheSession_IsStillLogged()
        {
            // A check is opened only to get a real session id and device id. The adjusted order
            // item id below is fresh, so the session does not hold it.
            var session = Program.Value.OpenCheck(out _);
            // The event is written the way the interpreter reads logged calls: the event type plus
            // InputParameters given in order, namely session id, device id, then the list of
            // adjustments.
            var data = Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                EventType = "AddOrderItemAdjustmentsWithRecalculation",
                SiteId = Guid.NewGuid(),
                UserId = CacheTests.UserId,
                WcfEvent = new { InputParameters = new object[] { new { Value = session.SessionId }, new { Value = session.DeviceId },
                    new { Value = new[] { new { OrderItemId = Guid.NewGuid(), ExtendedAppliedAdjustmentAmount = 2.5m } } } } }
            });

            var logged = new Renrotec.AuditLogManagement.AuditLogSessionInterpreter().ParseData(Guid.NewGuid(), data);

            var detail = logged.AuditLogSessionHeaders.Single().AuditLogSessionDetails.Single();
            // The information text is the fallback quantity 1, the separator and then an empty
            // name.
            Assert.Equal("1 -  ", detail.Information);
            // The 2.5 applied adjustment is logged as a negative amount.
            Assert.Equal(-2.5m, detail.Amount);
        }

        [Fact]
        public void OpenCheck_AddsAnItemWithAComponentAndACombo()
        {
            Check check;
            var session = Program.Value.OpenCheck(out check);
            var items = Program.Value.AddItems(session, check);

            // Reads the check back from the session the manager holds rather than from the local
            // object.
            var onCheck = Program.Value.Orders.GetUserSession(session.SessionId).GetCheckById(check.CheckId);
            Assert.Equal(session.SessionId, onCheck.ParentUserSessionId);
            Assert.Equal(new[] { "Burger", "Soda", "Meal" }, onCheck.OrderItems.Select(i => i.DisplayName));
            Assert.Equal("Cheese", onCheck.OrderItems[0].Components.Single().Name);
            // onCheck.OrderItems[1] is the soda, and its parent is the meal that AddItems created.
            Assert.Equal(items[2].OrderItemId, onCheck.OrderItems[1].ParentOrderItemId);
            // The two standalone items are numbered in the order they were added. The meal's
            // number is not checked.
            Assert.Equal(new[] { 1, 2 }, onCheck.OrderItems.Take(2).Select(i => i.OrderItemSequenceNumber));
        }

        [Fact]
        public void TaxEngineTaxesTheItem_And076TotalsTheCheck()
        {
            Check check;
            var session = Program.Value.OpenCheck(out check);
            Program.Value.AddItems(session, check);

            var burger = check.OrderItems[0];
            Assert.Equal(0.10m, burger.Taxes.Single().TaxRate);
            check.UpdateSubtotal();
            // 8.00 times 2 gives 16.00.
            Assert.Equal(16.00m, burger.ExtendedPrice);
            // 10% of 16.00 gives 1.60.
            Assert.Equal(1.60m, burger.Tax);
            Assert.Equal(0m, check.OrderItems[1].Tax);
            // 16.00 burger plus 2.00 soda plus 1.00 meal gives 19.00. The 1.60 tax is not part of
            // the subtotal.
            Assert.Equal(19.00m, check.SubTotal);
        }

        [Fact]
        public void TaxEngine_SetsATaxExemptAdjustmentToTheItemsRecalculatedTax()
        {
            // Built without the host's check flow, with the taxable price set to 16 and the item
            // marked tax-exempt.
            var burger = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = BurgerId, MenuItemType = MenuItemType.Standard, Price = 8m, Quantity = 2, TaxablePrice = 16m, TaxExempt = true };
            var exemption = new OrderAdjustment { AdjustmentId = Guid.NewGuid(), TaxExempt = true };
            burger.OrderItemAdjustments.Add(exemption);

            Program.Value.Container.Resolve<Renrotec.TaxEngine.Management.ITaxEngineManager>()
                .ApplyEligibleTaxes(OrderEntryConfiguration.Instance, burger, new Check { OrderItems = new List<OrderItem> { burger } }, Guid.Empty);

            // The tax is still worked out at 10% of the 16 taxable price. The exemption adjustment
            // then carries that same 1.60 as both its amount and its extended applied amount.
            Assert.Equal(1.60m, burger.Tax);
            Assert.Equal(1.60m, exemption.AdjustmentAmount);
            Assert.Equal(1.60m, exemption.ExtendedAppliedAdjustmentAmount);
        }

        [Fact]
        public void CheckAdjustment_AndOfferCoupon_AreAppliedToTheCheck()
        {
            Check check;
            var session = Program.Value.OpenCheck(out check);
            var items = Program.Value.AddItems(session, check);
            var orders = Program.Value.Orders;

            // A 10% item-type discount aimed at the burger alone.
            var discount = new OrderAdjustment { AdjustmentId = Guid.NewGuid(), CheckId = check.CheckId, AdjustmentReasonId = ItemDiscountId, AdjustmentAmount = 10m, IsPercentage = true, UserId = CacheTests.UserId };
            orders.AddCheckAdjustment(session.SessionId, session.DeviceId, check.CheckId, new List<Guid> { items[0].OrderItemId }, discount);
            // The offer is redeemed offline, with external code "815" naming the coupon reason
            // CouponId, whose default amount is 1.00. Result blocks until the task completes.
            var redeemed = new OfferManager(OrderEntryConfiguration.Instance).RedeemOffer(CancellationToken.None, Guid.Empty, Guid.Empty,
                new RedeemOfferRequest { OfferCode = "ONEOFF", AdjustmentReasonExternalCode = "815", CheckNumber = check.CheckNumber.Value, OrderItemIds = new[] { items[0].OrderItemId } }).Result.Adjustments.Single();
            var coupon = new OrderAdjustment { AdjustmentId = Guid.NewGuid(), CheckId = check.CheckId, AdjustmentReasonId = redeemed.AdjustmentReasonId, AdjustmentAmount = redeemed.RedeemAmount, UserId = CacheTests.UserId };
            // The coupon's amount and target items come from the redemption rather than from the
            // test.
            orders.AddCheckAdjustment(session.SessionId, session.DeviceId, check.CheckId, redeemed.EligibleOrderItemIds.ToList(), coupon);

            var reasons = check.OrderItems[0].OrderItemAdjustments.Select(a => a.AdjustmentReasonId).ToList();
            // Both id lists are sorted before comparing, so only which reasons are present is
            // checked, not the order they were added in.
            Assert.Equal(new[] { ItemDiscountId, CouponId }.OrderBy(g => g), reasons.OrderBy(g => g));
            // The coupon's 1.00 is listed first, so the 10% comes off what is left: 16.00 - 1.00 - 1.50.
            check.UpdateSubtotal();
            // The 1.50 is 10% of the 15.00 left after the coupon.
            Assert.Equal(13.50m, check.OrderItems[0].ExtendedPrice);
        }

        [Fact]
        public void SplitCheckItems_SplitsTheBurgerInTwoOnTheCheck()
        {
            Check check;
            var session = Program.Value.OpenCheck(out check);
            var items = Program.Value.AddItems(session, check);

            // The session object is passed here rather than its id. Counts of 1 and 1 split the
            // quantity-2 burger in two.
            var split = Program.Value.Orders.SplitCheckItems(session, session.DeviceId, check.CheckId,
                new List<SplitOrderItemRequest> { new SplitOrderItemRequest { OrderItemId = items[0].OrderItemId, SplitCounts = new List<decimal> { 1m, 1m } } }, CacheTests.UserId);

            Assert.Equal(2, split.Count);
            Assert.All(split, i => Assert.Equal(1m, i.Quantity));
            // The three items were burger, soda and meal. The burger is replaced by its two
            // halves, giving four.
            Assert.Equal(4, check.OrderItems.Count);
        }

        [Fact]
        public void SubmitCheck_SendsTheCheckToTheQsrKitchen()
        {
            Check check;
            var session = Program.Value.OpenCheck(out check);
            Program.Value.AddItems(session, check);

            // Uses FriesId, so the item picks up the configured Fryer prep category.
            var fries = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = FriesId, DisplayName = "Fries", MenuItemType = MenuItemType.MenuItem, Price = 3m, Quantity = 1 };
            Program.Value.Orders.AddOrderItemToCheckAndSubmit(session.SessionId, session.DeviceId, check.CheckId, CacheTests.UserId, fries, false);

            // The kitchen sends an item to the prep category (KDS department 12) of its menu item, within that category's course.
            var course = new Renrotec.DAL.Course { CourseId = Guid.NewGuid(), Name = "Mains", SortOrder = 1 };
            // Writes the course and prep category to the database, so this test needs a reachable
            // database as well as Redis and MSMQ.
            using (var db = new Renrotec.DAL.RenrotecModelContainer())
            {
                db.Courses.Add(course);
                db.PrepCategories.Add(new Renrotec.DAL.PrepCategory { PrepCategoryId = FryerId, Name = "Fryer", ExternalCode = 12, CourseId = course.CourseId });
                db.SaveChanges();
            }
            // The same course and prep category also go into the cached data. The link from the
            // Fries menu item to its prep category is added only there.
            var cached = CacheManager.Instance.CALSAVOJson.CacheData;
            cached.Courses.Add(new MELVAVEL.DTOAdapter.CALSAVOModels.Courses { CourseId = course.CourseId, Name = "Mains", SortOrder = 1 });
            cached.PrepCategories.Add(new MELVAVEL.DTOAdapter.CALSAVOModels.PrepCategories { PrepCategoryId = FryerId, Name = "Fryer", ExternalCode = 12, CourseId = course.CourseId });
            cached.MenuItemPrepCategories.Add(new MELVAVEL.DTOAdapter.CALSAVOModels.MenuItemPrepCategories { MenuItemPrepCategoryId = Guid.NewGuid(), MenuItemId = FriesId, PrepCategoryId = FryerId, PrepTimeInSeconds = 180 });

            Assert.True(Program.Value.Orders.SubmitCheck(session, session.DeviceId, check.CheckId));

            // Every item on the check is stamped, including the burger, soda and meal from
            // AddItems.
            Assert.All(check.OrderItems, i => Assert.NotNull(i.SentForPrepOn));
            // Each call opens the kitchen queue with an XML formatter for the expected body type
            // and waits up to 10 seconds. Receive throws a MessageQueueException if nothing
            // arrives in time.
            Func<Type, System.Messaging.Message> receive = type => new MessageQueue(Program.Value.KitchenQueue) { Formatter = new XmlMessageFormatter(new[] { type }) }.Receive(TimeSpan.FromSeconds(10));
            // Messages are read in the order sent: CreateCheck, then the first NewItem, then
            // CloseCheck. The test expects fries to be the only NewItem between the other two.
            var opened = receive(typeof(KitchenCheck));
            Assert.Equal("CreateCheck", opened.Label);
            Assert.Equal(check.CheckNumber, ((KitchenCheck)opened.Body).CheckInfo.CheckNumber);
            var item = receive(typeof(KitchenItem));
            Assert.Equal("NewItem", item.Label);
            Assert.Equal("Fries", ((KitchenItem)item.Body).ItemInfo.Description);
            // 12 is the external code of the Fryer prep category.
            Assert.Equal(12, ((KitchenItem)item.Body).ItemInfo.Department);
            Assert.Equal("CloseCheck", receive(typeof(KitchenCheck)).Label);
        }

        [Fact]
        public void SubmitCheck_OfADeliveryCheck_StaysOffTheKitchen()
        {
            Check check;
            var session = Program.Value.OpenCheck(out check, OrderType.Delivery);
            Program.Value.AddItems(session, check);

            // A delivery check's submit returns false, and no item gets SentForPrepOn.
            Assert.False(Program.Value.Orders.SubmitCheck(session, session.DeviceId, check.CheckId));
            Assert.All(check.OrderItems, i => Assert.Null(i.SentForPrepOn));
        }

        [Fact]
        public void AddCheck_RefusesACheckWithoutANumber_AndItemsNeedACheck()
        {
            Check check;
            var session = Program.Value.OpenCheck(out check);
            var orders = Program.Value.Orders;

            // CheckNumber is left unset.
            var unnumbered = new Check { CheckId = Guid.NewGuid() };
            Assert.Throws<System.ServiceModel.FaultException<Renrotec.Common.Exceptions.RenrotecInvalidCheckException>>(
                () => orders.AddCheck(session.SessionId, CacheTests.UserId, unnumbered, session.DeviceId));
            // An item aimed at Guid.Empty as its check id is refused with the same fault type.
            Assert.Throws<System.ServiceModel.FaultException<Renrotec.Common.Exceptions.RenrotecInvalidCheckException>>(
                () => orders.AddOrderItemToCheckAndSubmit(session.SessionId, session.DeviceId, Guid.Empty, CacheTests.UserId, new OrderItem { OrderItemId = Guid.NewGuid() }, false));
            // The refused check was not added to the session.
            Assert.Null(session.GetCheckById(unnumbered.CheckId));
        }

        /// <summary>The program's container with the web-order side registered as 070 registers it.</summary>
        private static IUnityContainer WebOrdering()
        {
            // Registers onto the shared host container on every call. A later registration of the
            // same type and name replaces the earlier one in Unity.
            var container = Program.Value.Container;
            // IOrderManager is the host's own Orders instance. The check service's constructor is
            // spelled out with eleven parameters, and a new ScheduleManager is created on each
            // call. The handler is registered with a name because Unity's array resolution only
            // returns named registrations.
            container.RegisterInstance<IOrderManager>(Program.Value.Orders)
                .RegisterType<Renrotec.OrderManagement.Services.Checks.Contracts.ICheckService, Renrotec.OrderManagement.Services.Checks.CheckService>(new InjectionConstructor(
                    new ResolvedParameter<IAdjustmentManager>(), new ResolvedParameter<Renrotec.PaymentProcessor.IGiftCardControllerFactory>(), new ResolvedParameter<IOrderManager>(),
                    new ResolvedParameter<Renrotec.TaxEngine.Management.ITaxEngineManager>(), new InjectionParameter<OrderEntryConfiguration>(OrderEntryConfiguration.Instance),
                    new InjectionParameter<Renrotec.ScheduleManagement.ScheduleManager>(new Renrotec.ScheduleManagement.ScheduleManager(CacheManager.Instance)),
                    new InjectionParameter<SystemSettings>(SystemSettings.Instance), new ResolvedParameter<Renrotec.MemberManagement.ICustomerManager>(),
                    new ResolvedParameter<ISessionManager>(), new ResolvedParameter<ICacheManager>(), new ResolvedParameter<IComboManager>()))
                .RegisterType<Renrotec.OrderManagement.Services.Checks.Contracts.IWebOrderingCompatibilityManager, Renrotec.OrderManagement.Services.Checks.WebOrderingCompatibilityManager>(
                    new InjectionConstructor(new ResolvedParameter<ICacheManager>(), new ResolvedParameter<ISessionManager>()))
                .RegisterType<IWebOrderHandler, Renrotec.OrderManagement.Handlers.WebOrdering.Checks.CheckGetHandler>("CheckGetHandler");
            // The member and payment modules are configured after the check service is registered.
            // Its ICustomerManager and gift-card factory parameters are resolved only when the
            // service itself is resolved.
            Renrotec.MemberManagement.UnityConfiguration.Configure(container);
            Renrotec.PaymentProcessor.UnityConfiguration.Configure(container);
            return container;
        }

        [Fact]
        public void WebOrder_ChecksGet_AnswersTheOpenedCheckWithItsTotals()
        {
            Check check;
            var session = Program.Value.OpenCheck(out check);
            Program.Value.AddItems(session, check);
            // AppState adds the mapper profile once at start.
            var container = WebOrdering();
            // The mapper profile is added on every run of this test.
            AutoMapper.Mapper.Configuration.AddProfile(new Renrotec.OrderManagement.Handlers.WebOrdering.MapperProfiles.WebOrderApiMapperProfile());
            // Resolves every named IWebOrderHandler, which includes CheckGetHandler, and uses the
            // host's session manager.
            var manager = new WebOrderManager(container.Resolve<IWebOrderHandler[]>(), new CyvoFen.Framework.Core.Serialization.JsonSerializer(), Program.Value.Sessions);

            // The request carries only the check id, so the handler has to find the check through
            // the sessions.
            var response = manager.GetResponse(new WebOrderingRequest { Type = "checks/get", Data = JObject.FromObject(new { CheckId = check.CheckId }) });

            Assert.True(response.Success, response.ErrorMessage);
            var answered = (WebOrderingCheck)response.Data;
            // The item ids must come back in the same order the check lists them.
            Assert.Equal(check.OrderItems.Select(i => (Guid?)i.OrderItemId), answered.OrderItems.Select(i => i.OrderItemId));
            // The same 16.00 plus 2.00 plus 1.00 subtotal as in the direct totals test.
            Assert.Equal(19.00m, answered.SubTotal);
        }

        [Fact]
        public void WebOrder_UserDefinedGratuityOfOnePercent_IsAppliedAsOnePercent()
        {
            var gratuityId = Guid.NewGuid();
            // Replaces the gratuities on the shared configuration with one 18% gratuity that users
            // may change.
            OrderEntryConfiguration.Instance.Definitions.Gratuities = new Dictionary<Guid, Renrotec.DAL.DTO.Configuration.Gratuity>
            {
                { gratuityId, new Renrotec.DAL.DTO.Configuration.Gratuity { GratuityId = gratuityId, Amount = 0.18m, IsPercentage = true, AllowUserDefinableAmount = true } }
            };
            var check = new Check();
            // ApplyAmount 1 is the user's own entry of one percent.
            check.CheckGratuities.Add(new CheckGratuity { GratuityId = gratuityId, ApplyAmount = 1m });

            WebOrdering().Resolve<Renrotec.OrderManagement.Services.Checks.Contracts.ICheckService>().ApplyGratuities(check);

            // The entered 1 comes out as 0.01, the same fraction form as the configured 0.18.
            Assert.Equal(0.01m, check.CheckGratuities.Single().ApplyAmount);
        }

        [Fact]
        public void WebOrder_SitesMenuItems_AnswersTheRequestedItemsOfTheCachedMenu()
        {
            var burger = new MenuItem { MenuItemId = Guid.NewGuid(), Name = "Burger" };
            var fries = new MenuItem { MenuItemId = Guid.NewGuid(), Name = "Fries" };
            var menu = new Menu { Value = new CachedMenu { RenrotecMenuConfiguration = new RenrotecMenuConfiguration { DataDefinitions = new RenrotecDataDefinitions { MenuItems = new MenuItems { MenuItem = new[] { burger, fries } } } } } };
            // No session manager is passed. Only the site menu items handler is registered.
            var manager = new WebOrderManager(new IWebOrderHandler[] { new SiteMenuItemsHandler(menu) }, new NoSerializer(), null);

            // Data is a JSON array of menu item id strings.
            var response = manager.GetResponse(new WebOrderingRequest { Type = "sites/menuItems", Data = new JArray(fries.MenuItemId.ToString()) });

            Assert.True(response.Success);
            // Only the requested fries are returned, even though the menu also holds a burger.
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
        public void WebOrder_MenusItems_AnswersTheItemsOfAMenuThatHasAnEmptyCategory()
        {
            var burger = new MenuItem { MenuItemId = Guid.NewGuid(), Name = "Burger" };
            // The mains category holds the burger as its only item.
            var mains = new MenuItemCategory { MenuItemCategoryId = Guid.NewGuid(), MenuItemCategoryItems = new MenuItemCategoryItems { MenuItemCategoryItem = new[] { new MenuItemCategoryItem { MenuItem = burger } } } };
            // A category set up on the menu but given no items yet.
            var desserts = new MenuItemCategory { MenuItemCategoryId = Guid.NewGuid() };
            // The menu lists both categories, mains and then desserts.
            var lunch = new MenuInfo { MenuId = Guid.NewGuid(), MenuMenuCategories = new MenuMenuCategories { MenuMenuCategory = new[] { new MenuMenuCategory { MenuItemCategory = mains }, new MenuMenuCategory { MenuItemCategory = desserts } } } };
            var menu = new Menu { Value = new CachedMenu { RenrotecMenuConfiguration = new RenrotecMenuConfiguration { MenuDefinitions = new MenuDefinitions { Menu = new[] { lunch } } } } };
            var manager = new WebOrderManager(new IWebOrderHandler[] { new Renrotec.OrderManagement.Handlers.WebOrdering.Menus.MenuItemsHandler(menu) }, new NoSerializer(), null);

            // Here Data is a single JSON value holding the menu id.
            var response = manager.GetResponse(new WebOrderingRequest { Type = "menus/items", Data = new JValue(lunch.MenuId.ToString()) });

            Assert.True(response.Success, response.ErrorMessage);
            // The empty desserts category adds nothing, and the request still succeeds.
            Assert.Equal(new[] { "Burger" }, ((MenuItem[])response.Data).Select(m => m.Name));
        }

        [Fact]
        public void WebOrderHub_AfterARequestWithoutAType_StillAnswersTheNextRequest()
        {
            var fries = new MenuItem { MenuItemId = Guid.NewGuid(), Name = "Fries" };
            var menu = new Menu { Value = new CachedMenu { RenrotecMenuConfiguration = new RenrotecMenuConfiguration { DataDefinitions = new RenrotecDataDefinitions { MenuItems = new MenuItems { MenuItem = new[] { fries } } } } } };
            var orders = new WebOrderManager(new IWebOrderHandler[] { new SiteMenuItemsHandler(menu) }, new NoSerializer(), null);
            // The listener subscribes to the hub's "PushMessage" event and sends answers back with
            // "GetResponse". The table manager it gets has no handlers.
            var hub = new WebOrderHub();
            // Scheduler.Immediate runs scheduled work on the calling thread. The asserts read
            // Pushed right after the two sends, with no waiting.
            new WOAPIHubListener(orders, new WebTableManager(new IWebTableHandler[0], new NoSerializer(), null), System.Reactive.Concurrency.Scheduler.Immediate, null, null, "PushMessage", "GetResponse").Listen(hub);

            // This request has a correlation id but no Type.
            hub.Send(new WebOrderingRequest { CorrelationId = Guid.NewGuid() });
            hub.Send(new WebOrderingRequest { CorrelationId = Guid.NewGuid(), Type = "sites/menuItems", Data = new JArray(fries.MenuItemId.ToString()) });

            // Exactly one answer is pushed. The typeless request produced none, and the listener
            // still answered the request after it.
            var answered = Assert.Single(hub.Pushed);
            Assert.Equal("sites/menuItems", answered.Type);
            Assert.True(answered.Success);
        }

        /// <summary>The web-ordering hub as 070's listener sees it: it pushes requests and records the answers.</summary>
        private sealed class WebOrderHub : IHubProxy
        {
            /// <summary>
            /// Wraps a real HubProxy on a connection that is never started. InvokeEvent raises an
            /// event locally for the subscriptions made through Subscribe.
            /// </summary>
            private readonly HubProxy _hub = new HubProxy(new HubConnection("http://localhost/"), "BroadcastHub");
            public readonly List<WebOrderingResponse> Pushed = new List<WebOrderingResponse>();
            /// <summary>
            /// Serializes the request to a JToken and raises it as a "PushMessage" event to the
            /// subscribers.
            /// </summary>
            public void Send(WebOrderingRequest request) => _hub.InvokeEvent("PushMessage", new[] { JToken.FromObject(request) });
            /// <summary>
            /// The listener's answers pass through here. The first argument is cast to
            /// WebOrderingResponse, so any other argument type throws InvalidCastException.
            /// </summary>
            public Task Invoke(string method, params object[] args) { Pushed.Add((WebOrderingResponse)args[0]); return Task.FromResult(0); }
            /// <summary>
            /// The generic and progress overloads all throw NotSupportedException.
            /// </summary>
            public Task<T> Invoke<T>(string method, params object[] args) => throw new NotSupportedException();
            public Task Invoke<T>(string method, Action<T> onProgress, params object[] args) => throw new NotSupportedException();
            public Task<TResult> Invoke<TResult, TProgress>(string method, Action<TProgress> onProgress, params object[] args) => throw new NotSupportedException();
            /// <summary>
            /// Subscriptions, state and the serializer are delegated to the wrapped proxy.
            /// </summary>
            public Subscription Subscribe(string eventName) => _hub.Subscribe(eventName);
            public JToken this[string name] { get => _hub[name]; set => _hub[name] = value; }
            public Newtonsoft.Json.JsonSerializer JsonSerializer => _hub.JsonSerializer;
        }

        [Fact]
        public void Combo_OnAReturnCheck_TakesItsPercentageOffTheRefund()
        {
            var pos = Program.Value;
            var config = OrderEntryConfiguration.Instance;
            Check check;
            var session = pos.OpenCheck(out check);
            // Marks the check as a return before any item is added.
            check.TransactionType = CheckTransactionType.Return;
            // Returned items carry negative prices: 6.00 and 4.00 back.
            var sandwich = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Guid.NewGuid(), DisplayName = "Sandwich", MenuItemType = MenuItemType.Standard, Price = -6m, BasePrice = -6m, Quantity = 1 };
            var drink = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Guid.NewGuid(), DisplayName = "Drink", MenuItemType = MenuItemType.Standard, Price = -4m, BasePrice = -4m, Quantity = 1 };
            // The items are added straight to the check, bypassing the order manager.
            check.OrderItems.Add(sandwich);
            check.OrderItems.Add(drink);
            // A lunch combo priced at 10% off its items.
            var reason = new AdjustmentReason { AdjustmentReasonId = Guid.NewGuid(), AdjustmentType = AdjustmentType.Discount, IsPercentage = true, DefaultAmount = 10m };
            var combo = new Renrotec.DAL.DTO.Combo { ComboId = Guid.NewGuid(), ComboType = ComboType.DiscountedPrice, AdjustmentReason = reason, MenuItem = new ConfiguredMenuItem { MenuItemId = Guid.NewGuid(), Name = "Lunch", IsActive = true } };
            // One qualifier for each item, each needing quantity 1 of exactly that menu item.
            foreach (var item in new[] { sandwich, drink })
                combo.ComboQualifiers.Add(new Renrotec.DAL.DTO.ComboQualifier { QualifierId = Guid.NewGuid(), OrderItemQuantityRequired = 1, MenuItemIds = new List<Guid> { item.MenuItemId }, QualifierMenuItems = new List<QualifierMenuItem> { new QualifierMenuItem { MenuItemId = item.MenuItemId } } });
            // Copies the configured combos into a new dictionary, adds the lunch combo and
            // reassigns it. The combo stays on the shared configuration after this test.
            var combos = config.Menu.Combos.ToDictionary(c => c.Key, c => c.Value);
            combos.Add(combo.ComboId, combo);
            config.Menu.Combos = combos;
            // The reason is appended the same way. The next Configuration call replaces the
            // adjustment reasons and drops it.
            config.Definitions.AdjustmentReasons = config.Definitions.AdjustmentReasons.Concat(new[] { new KeyValuePair<Guid, AdjustmentReason>(reason.AdjustmentReasonId, reason) }).ToDictionary(r => r.Key, r => r.Value);

            // Groups the two items into the lunch combo. The last two arguments are passed as 0
            // and true.
            var lunch = pos.Combos.CreateComboFromOrderItems(check, Guid.Empty, session.DeviceId, CacheTests.UserId, combo.ComboId, new List<Guid> { sandwich.OrderItemId, drink.OrderItemId }, 0, true);

            Assert.Equal(OrderTransactionType.Return, lunch[0].TransactionType);
            // 10.00 back less 10%: 9.00 is refunded, not 11.00.
            Assert.Equal(-9.00m, lunch[0].Price);
        }

        [Fact]
        public void Item_UpdateSubtotal_PricesTheItemAndItsTax()
        {
            // Called for its side effect of configuring the calculation engine on the shared
            // configuration.
            Configuration();
            var item = Item(5.00m, 2m);

            item.UpdateSubtotal();

            // 5.00 times 2 gives 10.00.
            Assert.Equal(10.00m, item.ExtendedPrice);
            // 10% of 10.00 gives 1.00.
            Assert.Equal(1.00m, item.Tax);
        }

        [Fact]
        public void TotalDeposit_CountsDepositsLessDepositRefunds_AndNotTheOtherItems()
        {
            // A session built in memory only. It is never stored in a session manager.
            var session = UserSession.Create(Guid.NewGuid(), Guid.Empty, Guid.Empty, new NodaTime.LocalDate(2024, 5, 1), 1);
            var check = new Check { CheckId = Guid.NewGuid(), CheckNumber = 2, BusinessDate = new DateTime(2024, 5, 1) };
            check.OrderItems.Add(new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.Deposit, ExtendedPrice = 50m });
            check.OrderItems.Add(new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.DepositRefund, ExtendedPrice = -20m });
            check.OrderItems.Add(new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.Item, ExtendedPrice = 12m });
            session.AddCheck(check);

            // 50 deposited plus -20 refunded gives 30. The 12 of the ordinary item is not counted.
            Assert.Equal(30m, OrderManager.GetTotalDepositFromSession(session));
        }

        [Fact]
        public void Coupon_OfferCodeNamingAnAdjustmentReason_IsValidatedAndRedeemedOffline()
        {
            // Configuration supplies the three adjustment reasons the offer codes are checked
            // against.
            var offers = new OfferManager(Configuration());
            var itemIds = new[] { Guid.NewGuid() };

            // External code "4711" names the DiscountId reason. The offer code text itself does
            // not pick the reason.
            var valid = offers.ValidateOffer(CancellationToken.None, Guid.Empty, Guid.Empty, new ValidateOfferRequest { OfferCode = "SAVE", AdjustmentReasonExternalCode = "4711" }).Result;
            var redeemed = offers.RedeemOffer(CancellationToken.None, Guid.Empty, Guid.Empty, new RedeemOfferRequest { OfferCode = "SAVE", AdjustmentReasonExternalCode = "4711", CheckNumber = 12, OrderItemIds = itemIds }).Result;

            Assert.True(valid.IsRedeemable && valid.IsOfflineValidation);
            Assert.Equal(DiscountId, valid.AdjustmentReasonId);
            Assert.NotNull(redeemed.OfflineOfferRedemptionId);
            var adjustment = redeemed.Adjustments.Single();
            Assert.Equal(DiscountId, adjustment.AdjustmentReasonId);
            // The redeemed amount is that reason's default amount of 2.50.
            Assert.Equal(2.50m, adjustment.RedeemAmount);
            // The eligible items are the ones the request named.
            Assert.Equal(itemIds, adjustment.EligibleOrderItemIds);

            // A code that names no reason is refused, and redeeming it gives no adjustments.
            var unknown = offers.ValidateOffer(CancellationToken.None, Guid.Empty, Guid.Empty, new ValidateOfferRequest { OfferCode = "NOPE", AdjustmentReasonExternalCode = "99" }).Result;
            Assert.False(unknown.IsRedeemable);
            Assert.Equal(0, unknown.RemainingUsageCount);
            // Redeeming a code that names no reason gives null Adjustments, not an empty list.
            Assert.Null(offers.RedeemOffer(CancellationToken.None, Guid.Empty, Guid.Empty, new RedeemOfferRequest { OfferCode = "NOPE", AdjustmentReasonExternalCode = "99" }).Result.Adjustments);
        }

        [Fact]
        public void Program_QualifiesOnlyItemsOfItsQualifierAndNotItsExclusions()
        {
            var config = Configuration();
            var burger = Item(8m, 1m);
            var soda = Item(2m, 1m);
            var fries = Item(3m, 1m);
            // Burger and soda are listed, but soda is also excluded. Fries is not listed at all.
            var qualifier = new Qualifier
            {
                QualifierMenuItems = new List<QualifierMenuItem> { new QualifierMenuItem { MenuItemId = burger.MenuItemId }, new QualifierMenuItem { MenuItemId = soda.MenuItemId } },
                QualifierMenuItemExclusions = new List<Renrotec.DAL.DTO.Configuration.QualifierMenuItemExclusion> { new Renrotec.DAL.DTO.Configuration.QualifierMenuItemExclusion { MenuItemId = soda.MenuItemId } }
            };
            var program = new ConfigurationProgram { ProgramId = Guid.NewGuid(), Name = "Burger club" };
            program.ProgramQualifiers.Add(new ProgramQualifier { Qualifier = qualifier });
            config.Definitions.Programs = new Dictionary<Guid, ConfigurationProgram> { { program.ProgramId, program } };

            // The first call is given all three items. The second is given fries alone.
            var available = new QualifierEngine(config).GetAvailableProgramsForOrderItems(new List<OrderItem> { burger, soda, fries });
            var none = new QualifierEngine(config).GetAvailableProgramsForOrderItems(new List<OrderItem> { fries });
            // Programs are reset to empty right after both calls, so later tests on the shared
            // configuration see none.
            config.Definitions.Programs = new Dictionary<Guid, ConfigurationProgram>();

            var found = available.Single();
            Assert.Equal(program.ProgramId, found.ProgramId);
            // Only the burger qualifies: soda is removed by its exclusion and fries was never
            // listed.
            Assert.Equal(new[] { burger.OrderItemId }, found.QualifyingOrderItemIds);
            // With fries alone no program is available, so the result is empty.
            Assert.Empty(none);
        }
    }
}
