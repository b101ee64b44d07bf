using System;
using System.Collections.Generic;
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
            var queue = @".\private$\KitchenTests.QSRKitchen." + Guid.NewGuid().ToString("N");
            var systemSetting = new SystemSetting();
            Action<string, Dictionary<string, string>> add = (name, values) => systemSetting.Subsystems.Add(name, new SubsystemSetting
            {
                Name = name,
                Settings = values.ToDictionary(p => p.Key, p => new Setting { Name = p.Key, Value = p.Value })
            });
            add("Kitchen", new Dictionary<string, string> { { "QSRKitchenAdapterQueue", queue } });
            add("Table", new Dictionary<string, string> { { "TableManagementEngine", "QSR" } });
            add("ServiceDisplay", serviceDisplay ?? new Dictionary<string, string>());
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { systemSetting });
            return queue;
        }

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

            Assert.True(ServiceDisplaySystem.Instance.SendMessage("Assist", "Table 12 asks for the check, no onion", "12", 3));

            var opened = Receive(path, 1, typeof(KitchenCheck)).Single();
            Assert.Equal("CreateCheck", opened.Label);
            Assert.Equal(12, ((KitchenCheck)opened.Body).CheckInfo.TableNumber);
            Assert.Equal(3, ((KitchenCheck)opened.Body).CheckInfo.DestinationId);
            var messages = Receive(path, 3, typeof(KitchenItem));
            Assert.All(messages, m => Assert.Equal("NewItem", m.Label));
            var items = messages.Select(m => ((KitchenItem)m.Body).ItemInfo).ToList();
            Assert.Equal(new[] { "Assist", "Table 12 asks for th", "no onion" }, items.Select(i => i.Description));
            Assert.Equal(new[] { 0, 1, 1 }, items.Select(i => i.ParentItemNumber));
            Assert.All(items, i => Assert.Equal(4, i.Department));
            Assert.Equal("CloseCheck", Receive(path, 1, typeof(KitchenCheck)).Single().Label);
        }

        [Fact]
        public void TableOpened_GoesToTheQsrKitchenQueue()
        {
            var path = LoadSettings();

            Manager.SetTableOpened(7, 4);

            var message = Receive(path, 1, typeof(TableOpenParam)).Single();
            Assert.Equal("TableOpened", message.Label);
            Assert.Equal(7, ((TableOpenParam)message.Body).TableNumber);
            Assert.Equal(4, ((TableOpenParam)message.Body).GuestCount);
        }

        /// <summary>The cache as KitchenManager reads it: only its adjustment reasons.</summary>
        private class AdjustmentReasonsCache : RealProxy
        {
            private readonly List<AdjustmentReason> _reasons;

            public AdjustmentReasonsCache(List<AdjustmentReason> reasons) : base(typeof(ICacheManager))
            {
                _reasons = reasons;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName != "get_AdjustmentReasons")
                    throw new NotSupportedException(call.MethodName);
                return new ReturnMessage(_reasons, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void KitchenSend_StampsWhatWentOut_AndHoldsBackVoidedItems()
        {
            var voidReason = new AdjustmentReason { AdjustmentReasonId = Guid.NewGuid(), AdjustmentType = AdjustmentType.VoidItem };
            var cache = (ICacheManager)new AdjustmentReasonsCache(new List<AdjustmentReason> { voidReason }).GetTransparentProxy();
            var manager = new KitchenManager(new Renrotec.KitchenEngine.KitchenManagement.Simulator.KitchenSystem(), null, cache);

            var burger = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.MenuItem, Quantity = 1 };
            var voided = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.MenuItem, Quantity = 1 };
            voided.OrderItemAdjustments.Add(new OrderAdjustment { AdjustmentReasonId = voidReason.AdjustmentReasonId });
            var childOfVoided = new OrderItem { OrderItemId = Guid.NewGuid(), ParentOrderItemId = voided.OrderItemId, MenuItemType = MenuItemType.MenuItem };
            var deleted = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.MenuItem, TransactionType = OrderTransactionType.Deletion };
            var combo = new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemType = MenuItemType.SetMenu };
            var comboDrink = new OrderItem { OrderItemId = Guid.NewGuid(), ParentOrderItemId = combo.OrderItemId, MenuItemType = MenuItemType.MenuItem };
            var check = new Check { CheckNumber = 41 };
            check.OrderItems.AddRange(new[] { burger, voided, childOfVoided, deleted, combo, comboDrink });

            manager.Send(null, new KitchenSystemData { Check = check });

            Assert.NotNull(burger.SentForPrepOn);
            Assert.NotNull(deleted.SentForPrepOn);
            Assert.Null(voided.SentForPrepOn);
            Assert.Null(childOfVoided.SentForPrepOn);
            Assert.Equal(comboDrink.SentForPrepOn, combo.SentForPrepOn);
            Assert.NotNull(combo.SentForPrepOn);
        }
    }
}
