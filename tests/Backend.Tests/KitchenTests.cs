/*
 * Covers the kitchen side of the backend: service-display messages and table openings written to
 * the QSR kitchen queue, how KitchenManager stamps the items it sends and holds back voided ones,
 * how KitchenComponentParser splits a component placed on both halves, and an order posted over
 * HTTP to the FreshKDS kitchen. LoadSettings installs process-wide settings with a fresh queue
 * name, and Receive then reads that queue with an XML formatter for one body type at a time.
 * AdjustmentReasonsCache answers only the single cache property that KitchenManager reads.
 * FreshKdsKitchenTests shares a started cache through its class fixture and runs an HTTP listener
 * on a free loopback port.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Messaging;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.GuestEngine.GuestManagement;
using Renrotec.KitchenEngine.KitchenManagement;
using Renrotec.QSRLibrary.Data;
using Renrotec.SDSEngine.QSRAdapter;
using Newtonsoft.Json.Linq;
using Xunit;
using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;
using Check = Renrotec.DAL.DTO.Payments.Check;

namespace Backend.Tests
{
    public class KitchenTests
    {
        // Under Mono, System.Messaging carries the QSR kitchen queue through the local RabbitMQ broker.
        private static string LoadSettings(Dictionary<string, string> serviceDisplay = null)
        {
            // Each call makes a new private queue name, so one test's reads never pick up messages
            // meant for another. The name is returned so the caller reads the same queue the
            // kitchen writes to.
            var queue = @".\private$\KitchenTests.QSRKitchen." + Guid.NewGuid().ToString("N");
            var systemSetting = new SystemSetting();
            // add turns one name and its dictionary into a SubsystemSetting, with a Setting per
            // entry.
            Action<string, Dictionary<string, string>> add = (name, values) => systemSetting.Subsystems.Add(name, new SubsystemSetting
            {
                Name = name,
                Settings = values.ToDictionary(p => p.Key, p => new Setting { Name = p.Key, Value = p.Value })
            });
            add("Kitchen", new Dictionary<string, string> { { "QSRKitchenAdapterQueue", queue } });
            add("Table", new Dictionary<string, string> { { "TableManagementEngine", "QSR" } });
            // ServiceDisplay is always registered; it gets an empty dictionary when the caller
            // passes none.
            add("ServiceDisplay", serviceDisplay ?? new Dictionary<string, string>());
            // This replaces the settings for the whole process, so later reads through
            // SystemSettings.Instance see these three subsystems.
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { systemSetting });
            return queue;
        }

        /// <summary>
        /// Reads count messages in arrival order, waiting up to 10 seconds for each.
        /// MessageQueue.Receive throws MessageQueueException on timeout, so a missing message fails
        /// the test instead of hanging it. ToList forces every read now, because Select alone is
        /// lazy. The formatter knows only one body type, so a run of differently typed messages
        /// needs separate calls.
        /// </summary>
        private static List<System.Messaging.Message> Receive(string path, int count, Type bodyType)
        {
            var queue = new MessageQueue(path) { Formatter = new XmlMessageFormatter(new[] { bodyType }) };
            return Enumerable.Range(0, count).Select(i => queue.Receive(TimeSpan.FromSeconds(10))).ToList();
        }

        [Fact]
        public void ServiceDisplayMessage_GoesToTheQsrKitchenAsACheckOfShortItems()
        {
            var path = LoadSettings(new Dictionary<string, string>
            {
                { "SDS_QSRMessagingCheckNumber", "9000" }, { "SDS_QSRMessagingDepartment", "4" },
                { "SDS_QSRMessagingDestination", "2" }, { "SDS_QSRPOSiXMLExportPath", "" }
            });

            // The check that comes out carries table 12 and destination 3 from these arguments,
            // not the destination setting of 2.
            Assert.True(ServiceDisplaySystem.Instance.SendMessage("Assist", "Table 12 asks for the check, no onion", "12", 3));

            // The queue must hold, in this order: one CreateCheck, then the three items, then
            // CloseCheck.
            var opened = Receive(path, 1, typeof(KitchenCheck)).Single();
            Assert.Equal("CreateCheck", opened.Label);
            Assert.Equal(12, ((KitchenCheck)opened.Body).CheckInfo.TableNumber);
            Assert.Equal(3, ((KitchenCheck)opened.Body).CheckInfo.DestinationId);
            var messages = Receive(path, 3, typeof(KitchenItem));
            Assert.All(messages, m => Assert.Equal("NewItem", m.Label));
            var items = messages.Select(m => ((KitchenItem)m.Body).ItemInfo).ToList();
            // Worked example: the title becomes the first item. The text is split at its comma;
            // the first piece is cut to 20 characters ("Table 12 asks for th") and the second is
            // trimmed and kept whole ("no onion").
            Assert.Equal(new[] { "Assist", "Table 12 asks for th", "no onion" }, items.Select(i => i.Description));
            // The title sits at parent 0 and both text pieces sit under parent number 1. Every
            // item takes department 4 from SDS_QSRMessagingDepartment.
            Assert.Equal(new[] { 0, 1, 1 }, items.Select(i => i.ParentItemNumber));
            Assert.All(items, i => Assert.Equal(4, i.Department));
            Assert.Equal("CloseCheck", Receive(path, 1, typeof(KitchenCheck)).Single().Label);
        }

        [Fact]
        public void TableOpened_GoesToTheQsrKitchenQueue()
        {
            var path = LoadSettings();

            // Table 7 with 4 guests, as the asserts read back from the message body.
            Manager.SetTableOpened(7, 4);

            var message = Receive(path, 1, typeof(TableOpenParam)).Single();
            Assert.Equal("TableOpened", message.Label);
            Assert.Equal(7, ((TableOpenParam)message.Body).TableNumber);
            Assert.Equal(4, ((TableOpenParam)message.Body).GuestCount);
        }

        /// <summary>The cache as KitchenManager reads it: only its adjustment reasons.</summary>
        private class AdjustmentReasonsCache : RealProxy
        {
            /// <summary>
            /// The list handed back for every read of AdjustmentReasons.
            /// </summary>
            private readonly List<AdjustmentReason> _reasons;

            /// <summary>
            /// A RealProxy over ICacheManager: GetTransparentProxy yields an object of that
            /// interface, and every call made on it is routed to Invoke.
            /// </summary>
            public AdjustmentReasonsCache(List<AdjustmentReason> reasons) : base(typeof(ICacheManager))
            {
                _reasons = reasons;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // A property read arrives here as a call to its getter, get_AdjustmentReasons. Any
                // other member throws NotSupportedException carrying the member's name, so a
                // KitchenManager that starts using more of the cache fails here at once.
                if (call.MethodName != "get_AdjustmentReasons")
                    throw new NotSupportedException(call.MethodName);
                // With no out arguments (null, count 0), the ReturnMessage carries _reasons back
                // as the getter's result.
                return new ReturnMessage(_reasons, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void KitchenSend_StampsWhatWentOut_AndHoldsBackVoidedItems()
        {
            // The item's adjustment links to this reason by id, and the reason's VoidItem type is
            // what makes that item count as voided.
            var voidReason = new AdjustmentReason { AdjustmentReasonId = Guid.NewGuid(), AdjustmentType = AdjustmentType.VoidItem };
            var cache = (ICacheManager)new AdjustmentReasonsCache(new List<AdjustmentReason> { voidReason }).GetTransparentProxy();
            // Takes the simulator kitchen system, a null second system, and the proxied cache as
            // the source of void reasons.
            var manager = new KitchenManager(new Renrotec.KitchenEngine.KitchenManagement.Simulator.KitchenSystem(), null, cache);

            var burger = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.MenuItem, Quantity = 1 };
            var voided = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.MenuItem, Quantity = 1 };
            voided.OrderItemAdjustments.Add(new OrderAdjustment { AdjustmentReasonId = voidReason.AdjustmentReasonId });
            var childOfVoided = new OrderItem { OrderItemId = Guid.NewGuid(), ParentOrderItemId = voided.OrderItemId, MenuItemType = MenuItemType.MenuItem };
            // A Deletion transaction is still sent and stamped, unlike a voided item.
            var deleted = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.MenuItem, TransactionType = OrderTransactionType.Deletion };
            var combo = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.SetMenu };
            var comboDrink = new OrderItem { OrderItemId = Guid.NewGuid(), ParentOrderItemId = combo.OrderItemId, MenuItemType = MenuItemType.MenuItem };
            var check = new Check { CheckNumber = 41 };
            check.OrderItems.AddRange(new[] { burger, voided, childOfVoided, deleted, combo, comboDrink });

            // Send is given a null configuration. Its effects are read back from the SentForPrepOn
            // stamps it sets on the items themselves.
            manager.Send(null, new KitchenSystemData { Check = check });

            Assert.NotNull(burger.SentForPrepOn);
            Assert.NotNull(deleted.SentForPrepOn);
            Assert.Null(voided.SentForPrepOn);
            // The void also holds back the voided item's child.
            Assert.Null(childOfVoided.SentForPrepOn);
            // The set-menu parent and its child item get one shared timestamp, and that stamp is
            // set.
            Assert.Equal(comboDrink.SentForPrepOn, combo.SentForPrepOn);
            Assert.NotNull(combo.SentForPrepOn);
        }

        // KitchenComponentParser: the share both halves have goes to the whole item
        // once, and each half keeps only what it has beyond that.
        [Fact]
        public void KitchenComponentParser_AddedOnBothHalves_GivesTheSharedPartOnTheWholeItemAndTheRestOnItsHalf()
        {
            // Registers the record-to-DTO maps before the order-entry configuration and the parser
            // are used.
            Renrotec.DAL.ObjectRelationalMapper.AutoMapperFactory.CreateMaps();
            var bacon = Guid.NewGuid();
            var halves = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Guid.NewGuid(), NumberOfPlacements = 2, Quantity = 1 };
            // Worked example: bacon is placed three times on the left and twice on the right. Both
            // halves share two, which go to the whole item as placement None with quantity 2. The
            // left half keeps its one extra and the right has nothing left over, so only two
            // entries come back.
            foreach (var side in new[] { PlacementLocationTag.Left, PlacementLocationTag.Left, PlacementLocationTag.Left, PlacementLocationTag.Right, PlacementLocationTag.Right })
                halves.Components.Add(new OrderItemComponent { ComponentId = bacon, Name = "Bacon", PlacementLocation = side });

            using (var parser = new Renrotec.KitchenEngine.Transaction.KitchenComponentParser(halves, Renrotec.DAL.Configuration.OrderEntryConfiguration.Instance))
            {
                var added = parser.AddedComponents;

                Assert.Equal(2, added.Count);
                // Placement is compared against the CyvoFen PlacementLocationTag, a different enum
                // from the one the components were built with.
                Assert.Equal(2, added.Single(c => c.Placement == CyvoFen.Core.DTO.Data.Component.PlacementLocationTag.None).Quantity);
                Assert.Equal(1, added.Single(c => c.Placement == CyvoFen.Core.DTO.Data.Component.PlacementLocationTag.Left).Quantity);
            }
        }
    }

    public class FreshKdsKitchenTests : IClassFixture<StartedCache>
    {
        /// <summary>
        /// FreshKDS stand-in: the integrator API's kds-orders endpoint on loopback. It keeps each
        /// posted order with its headers and answers with the order's id and a status per device.
        /// </summary>
        private sealed class FreshKds : IDisposable
        {
            /// <summary>
            /// Serves the requests on the loopback URL. Each accepted POST becomes one entry in
            /// Orders, which the test blocks on.
            /// </summary>
            private readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// A BlockingCollection lets the test thread wait for an order that the listener's
            /// callback thread adds.
            /// </summary>
            public readonly BlockingCollection<Tuple<WebHeaderCollection, JObject>> Orders = new BlockingCollection<Tuple<WebHeaderCollection, JObject>>();
            public readonly string Url;

            public FreshKds()
            {
                // Port 0 makes the OS choose a free loopback port. The probe is stopped again
                // straight away so that HttpListener can bind that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // HttpListener prefixes must end with a slash.
                _listener.Prefixes.Add(Url + "/");
                _listener.Start();
                // Only one BeginGetContext is pending at a time; Answer arms the next one.
                _listener.BeginGetContext(Answer, null);
            }

            /// <summary>
            /// Handles each request. EndGetContext throws once Dispose has closed the listener, and
            /// the callback then simply returns.
            /// </summary>
            private void Answer(IAsyncResult result)
            {
                HttpListenerContext context;
                try { context = _listener.EndGetContext(result); }
                catch (Exception) { return; }
                // The next request is armed before this one is handled, so a second request can be
                // accepted while this one is still being answered.
                _listener.BeginGetContext(Answer, null);
                // Only a POST to /integrators/kds-orders, with or without a trailing slash, is
                // recorded. Anything else gets a 404 and is not added to Orders.
                if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath.TrimEnd('/') != "/integrators/kds-orders")
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                var order = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                Orders.Add(Tuple.Create((WebHeaderCollection)context.Request.Headers, order));
                // Builds one delivered status for each id in the comma-separated x-device-ids
                // header. With the header absent, the empty string splits into a single empty id.
                var statuses = (context.Request.Headers["x-device-ids"] ?? "").Split(',').Select(d => new JObject { { "device", d }, { "status", "delivered" } });
                // The reply echoes the posted order's id as orderId.
                var answer = System.Text.Encoding.UTF8.GetBytes(new JObject { { "orderId", order["id"] }, { "deliveryStatuses", new JArray(statuses) } }.ToString());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }

            /// <summary>
            /// Closing the listener ends the pending BeginGetContext, whose callback then takes the
            /// catch path in Answer.
            /// </summary>
            public void Dispose() => _listener.Close();
        }

        [Fact]
        public void KitchenSend_WithTheFreshKdsKitchen_PostsTheItemsToTheLocationsDevice()
        {
            using (var kds = new FreshKds())
            {
                // Points the FreshKDS system at this listener's URL, with the token and location
                // id that the headers are checked against.
                var systemSetting = new SystemSetting();
                systemSetting.Subsystems.Add("Kitchen", new SubsystemSetting
                {
                    Name = "Kitchen",
                    Settings = new Dictionary<string, string> { { "PresentationMode", "Standard" }, { "FreshKDS.WebServiceUrl", kds.Url }, { "FreshKDSAuthenticationToken", "T0KEN" }, { "FreshKDSLocationId", "STORE-9" } }
                        .ToDictionary(p => p.Key, p => new Setting { Name = p.Key, Value = p.Value })
                });
                typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(SystemSettings.Instance, new object[] { systemSetting });

                // The fries go to the cached table's location, which has a FreshKDS device.
                Renrotec.DAL.ObjectRelationalMapper.AutoMapperFactory.CreateMaps();
                var friesId = Guid.NewGuid();
                var deviceId = Guid.NewGuid();
                var config = Renrotec.DAL.Configuration.OrderEntryConfiguration.Instance;
                // Copies the configured menu, or an empty one if there is none, into a new
                // dictionary, adds the fries to it and assigns it back.
                var menu = (config.Menu.MenuItems ?? new Dictionary<Guid, Renrotec.DAL.DTO.MenuItems.MenuItem>()).ToDictionary(p => p.Key, p => p.Value);
                menu[friesId] = new Renrotec.DAL.DTO.MenuItems.MenuItem { MenuItemId = friesId, Name = "Fries" };
                config.Menu.MenuItems = menu;
                var cached = CacheManager.Instance.CALSAVOJson.CacheData;
                var locationId = cached.Locations.First().LocationId;
                cached.SiteMenuItemLocationRoutes.Add(new MELVAVEL.DTOAdapter.CALSAVOModels.SiteMenuItemLocationRoutes { SiteMenuItemLocationRouteId = Guid.NewGuid(), MenuItemId = friesId, LocationId = locationId, IsActive = true });
                cached.LocationToFreshKDSDevices.Add(new MELVAVEL.DTOAdapter.CALSAVOModels.LocationToFreshKDSDevice { LocationId = locationId, FreshKDSDeviceId = deviceId });
                // The refresh runs after the cache data has been edited, so the rebuilt print
                // routes include the new route and device.
                CacheManager.Instance.Refresh(CacheMemberType.PrintRouteCache, config);

                // The FreshKDS system is passed first, and an Internal kitchen system in Custom
                // mode second.
                var manager = new KitchenManager(Renrotec.KitchenEngine.FreshKDS.KitchenSystem.Instance,
                    new Renrotec.KitchenEngine.Internal.KitchenSystem(Renrotec.KitchenEngine.Transaction.PresentationMode.Custom, false, false, false), CacheManager.Instance);
                var check = new Check { CheckNumber = 123456, OrderType = Renrotec.DAL.DTO.OrderType.Takeout };
                check.OrderItems.Add(new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = friesId, MenuItemType = MenuItemType.MenuItem, Quantity = 2 });
                manager.Send(config, new KitchenSystemData { Check = check, Mode = Renrotec.DAL.DTO.KitchenDisplayMode.CheckNumber });

                Tuple<WebHeaderCollection, JObject> posted;
                Assert.True(kds.Orders.TryTake(out posted, TimeSpan.FromSeconds(10)));
                Assert.Equal("T0KEN", posted.Item1["x-integration-token"]);
                // The location id is sent lowercased: STORE-9 goes out as store-9.
                Assert.Equal("store-9", posted.Item1["x-location-id"]);
                Assert.Equal(deviceId.ToString(), posted.Item1["x-device-ids"]);
                // In CheckNumber mode the order name is the last four digits of check 123456.
                Assert.Equal("3456", (string)posted.Item2["name"]);
                // A Takeout check is sent with mode ToGo.
                Assert.Equal("ToGo", (string)posted.Item2["mode"]);
                var item = posted.Item2["items"].Single();
                Assert.Equal("Fries", (string)item["name"]);
                Assert.Equal(2, (int)item["qty"]);
            }
        }
    }
}
