/*
 * Adjusts cached stock counts for order items and builds the RenrotecMessage objects that
 * SessionManager sends for check, device-location and session-state changes. UpdateStockLevels
 * changes the matching menu-item and component entries taken from
 * _cacheManager.StockLevels.CacheData, collects one result per stock id, and hands them back to
 * the cache manager in a single call at the end. Every message builder fills the header fields of
 * a new RenrotecMessage and builds a "Source" MessageInfo with a DeviceId attribute and one named
 * MessageContainer. The builder then passes that tree to
 * RenrotecMessage.PrepareRenrotecMessageTree with a topic, event and priority, and stores the
 * result as Payload. GetPayload is the shared helper that turns object sequences into JSON-bearing
 * MessageInfo entries for the check-changed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Renrotec.CacheManagement;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.UnavailableItems;
using log4net;
using Newtonsoft.Json;

namespace Renrotec.SessionManagement
{
    /// <summary>
    /// Manages the device sessions
    /// </summary>
    public partial class SessionManager
    {
        /// <summary>
        /// Applies Quantity * (+1 when addToStock, -1 otherwise) to the stock entry of each order
        /// item and of each of its components, with counts floored at zero. Example: a count of 3
        /// with Quantity 5 being removed gives 3 - 5 = -2, which is stored as 0. The stock and
        /// stockcomp lists hold one entry per id with the latest count. If item X appears on two
        /// lines with quantities 1 and 2 and a starting count of 10, the count goes 10 → 9 → 7 and
        /// stock ends with a single X entry of 7.
        /// </summary>
        private void UpdateStockLevels(List<OrderItem> orderItems, bool addToStock)
        {
            var stockLevels = _cacheManager.StockLevels;
            // When CacheData or its lists are null, the null-conditional lookups find nothing, so
            // no count changes and both result lists stay empty.
            var cacheData = _cacheManager.StockLevels.CacheData;
            var stock = new List<StockLevel>();
            var stockcomp = new List<StockLevel>();

            foreach (var oi in orderItems)
            {
                // Menu items are matched by comparing the cached StockLevelId with the order
                // item's MenuItemId. Only the first match is used.
                var menuItemStock = cacheData?.MenuItems?.Where(mi => mi.StockLevelId == oi.MenuItemId)?.FirstOrDefault();

                if (menuItemStock != null)
                {
                    menuItemStock.StockCount += (double)oi.Quantity * (addToStock ? 1 : -1);

                    // The clamp applies only after the change, so adding stock back cannot restore
                    // units that were lost to the floor at zero.
                    if (menuItemStock.StockCount < 0)
                    {
                        menuItemStock.StockCount = 0;
                    }

                    // Replaces the count rather than adding a second entry, so repeated items in
                    // the same call report their final count once.
                    if (stock.Any(mi => mi.StockLevelId == oi.MenuItemId))
                    {
                        stock.Find(mi => mi.StockLevelId == oi.MenuItemId)
                        .StockCount = menuItemStock.StockCount;
                    }
                    else
                    {
                        stock.Add(new StockLevel()
                        {
                            StockLevelId = oi.MenuItemId,
                            StockCount = menuItemStock.StockCount
                        });
                    }

                    // Components must be non-null here. Each component is changed by the parent
                    // order item's Quantity, not by any count of its own.
                    foreach (var comp in oi.Components)
                    {
                        // Components are matched by comparing the cached StockLevelId with
                        // ComponentId.
                        var componentStock = cacheData?.Components?.Where(mi => mi.StockLevelId == comp.ComponentId)?.FirstOrDefault();

                        if (componentStock != null)
                        {
                            componentStock.StockCount += (double)oi.Quantity * (addToStock ? 1 : -1);

                            if (componentStock.StockCount < 0)
                            {
                                componentStock.StockCount = 0;
                            }

                            // Component results are kept in their own list, separate from menu
                            // items, so a component id and a menu item id never share an entry.
                            if (stockcomp.Any(mi => mi.StockLevelId == comp.ComponentId))
                            {
                                stockcomp.Find(mi => mi.StockLevelId == comp.ComponentId)
                                .StockCount = componentStock.StockCount;
                            }
                            else
                            {
                                stockcomp.Add(new StockLevel()
                                {
                                    StockLevelId = comp.ComponentId,
                                    StockCount = componentStock.StockCount
                                });
                            }
                        }
                    }
                }
                else
                {
                    // Components are still adjusted when the menu item itself has no stock entry,
                    // so component tracking does not depend on the parent being tracked.
                    foreach (var comp in oi.Components)
                    {
                        var componentStock = cacheData?.Components?.Where(mi => mi.StockLevelId == comp.ComponentId)?.FirstOrDefault();
                        if (componentStock != null)
                        {
                            componentStock.StockCount += (double)oi.Quantity * (addToStock ? 1 : -1);

                            if (componentStock.StockCount < 0)
                            {
                                componentStock.StockCount = 0;
                            }

                            if (stockcomp.Any(mi => mi.StockLevelId == comp.ComponentId))
                            {
                                stockcomp.Find(mi => mi.StockLevelId == comp.ComponentId)
                                 .StockCount = componentStock.StockCount;
                            }
                            else
                            {
                                stockcomp.Add(new StockLevel()
                                {
                                    StockLevelId = comp.ComponentId,
                                    StockCount = componentStock.StockCount
                                });
                            }
                        }
                    }
                }
            }

            // Runs once after all order items have been processed. It hands the collected
            // menu-item and component counts to the cache manager, together with the same
            // cacheData object that was read at the start.
            _cacheManager.SetStockLevels(null, null, null, stock, stockcomp, false, cacheData);
        }

        /// <summary>
        /// Builds the UpdateCheck message for a check change. Header fields come from the event
        /// args. Attributes on "Source" describe the device, check, payment and tip. A container
        /// named after the action carries order items, adjustments and gratuities as children.
        /// </summary>
        private RenrotecMessage CreateCheckChangedMessage(CheckChangedEventArgs e)
        {
            var m = new RenrotecMessage()
            {
                SourceId = e.DeviceId,
                LocationId = e.LocationId,
                Event = RenrotecEvent.UpdateCheck,
                Priority = MessagePriorityType.Normal,
                SessionId = e.SessionId
            };
            // Only ClearGratuities is marked Broadcast as well as Local. Every other action stays
            // Local.
            m.MessageScope = e.ActionPerformed == CheckChangedEventType.ClearGratuities ? MessageScopeType.Local | MessageScopeType.Broadcast : MessageScopeType.Local;

            var source = new MessageInfo() { Name = "Source", Value = string.Empty };
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "DeviceId", Value = e.DeviceId.ToString() });
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "CheckId", Value = e.CheckId.ToString() });
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "EventType", Value = e.ActionPerformed.ToString() });
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "SessionId", Value = e.SessionId.ToString() });
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ParentPaymentId", Value = e.ParentPaymentId.ToString() });
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "PaymentId", Value = e.PaymentId.ToString() });
            // A null PaymentStatus is sent as an empty string, so the attribute is always present.
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "PaymentStatus", Value = e.PaymentStatus ?? "" });
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ApprovedTipAmount", Value = "" + e.ApprovedTipAmount });
            // LockOriginator is attached only for the two lock actions.
            if (e.ActionPerformed == CheckChangedEventType.LockCheck || e.ActionPerformed == CheckChangedEventType.LockPayment)
            {
                source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "LockOriginator", Value = "" + e.LockOriginator });
            }

            var dataPresent = false;
            var container = new MessageContainer() { Name = e.ActionPerformed.ToString() };

            // Order items are attached only when the event lists item ids. Items carried on the
            // event are preferred. Otherwise the full item list of the check is read from the user
            // session. If the session or check is not found, items stays null and GetPayload
            // yields nothing.
            if (e.OrderItemIds != null && e.OrderItemIds.Any())
            {
                IList<OrderItem> items = null;
                if (e.OrderItems != null && e.OrderItems.Count > 0)
                {
                    items = e.OrderItems;
                }
                else
                {
                    var us = GetUserSession(e.SessionId);
                    if (us != null)
                    {
                        var ck = us.GetCheckById(e.CheckId);
                        if (ck != null)
                        {
                            items = ck.GetOrderItemList();
                        }
                    }
                }

                // Each order item becomes a child whose attribute is named "Object" and holds the
                // item's JSON.
                var itemMessages = GetPayload("Object", items);

                if (!itemMessages.IsNullOrEmpty())
                {
                    container.Children.AddRange(itemMessages.ToArray());
                    dataPresent = true;
                }
            }

            var adjustments = GetPayload("Adjustment", e.Adjustments);

            if (!adjustments.IsNullOrEmpty())
            {
                container.Children.AddRange(adjustments.ToArray());
                dataPresent = true;
            }

            var gratuities = GetPayload("CheckGratuity", e.Gratuities);

            // Guarantees at least one CheckGratuity child. When the event carries no gratuities, a
            // placeholder with an empty CheckGratuity attribute is added instead.
            if (gratuities.IsNullOrEmpty())
            {
                var placeholder = new MessageInfo() { Name = "CheckGratuity" };
                var placeholderAttrib = new MessageInfoAttrib() { Name = "CheckGratuity", Value = "" };
                placeholder.MessageAttrbutes.Add(placeholderAttrib);
                gratuities.Add(placeholder);
            }

            if (!gratuities.IsNullOrEmpty())
            {
                container.Children.AddRange(gratuities.ToArray());
                dataPresent = true;
            }

            if (!dataPresent)
            {
                var processed = new MessageInfo() { Name = "Processed", Value = DateTime.Now.ToString() };
                container.Children.Add(processed);
            }

            source.Containers.Add(container);

            // Check updates for the order-entry screens go out on the OrderEntryMain topic.
            var msgPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.OrderEntryMain, RenrotecEvent.UpdateCheck, MessagePriorityType.Normal, source, true);
            m.Payload = msgPayload;

            return m;
        }

        /// <summary>
        /// Builds a check-change message on the MenuMain topic. Instead of item-level payloads, the
        /// whole user session is serialized to JSON and attached under its runtime type name. The
        /// header Event is Unknown, while the tree is prepared with UpdateCheck.
        /// </summary>
        private RenrotecMessage CreateCheckChangedMessageForCustomerDisplay(CheckChangedEventArgs e)
        {
            var m = new RenrotecMessage()
            {
                SourceId = e.DeviceId,
                LocationId = e.LocationId,
                Event = RenrotecEvent.Unknown,
                Priority = MessagePriorityType.Normal,
                SessionId = e.SessionId
            };
            m.MessageScope = e.ActionPerformed == CheckChangedEventType.ClearGratuities ? MessageScopeType.Local | MessageScopeType.Broadcast : MessageScopeType.Local;

            var source = new MessageInfo() { Name = "Source", Value = string.Empty };
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "DeviceId", Value = e.DeviceId.ToString() });
            // If the session is not found, only DeviceId (and LockOriginator for lock actions) is
            // sent.
            var us = GetUserSession(e.SessionId);

            if (us != null)
            {
                source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = us.GetType().Name, Value = JsonConvert.SerializeObject(us) });
            }

            if (e.ActionPerformed == CheckChangedEventType.LockCheck || e.ActionPerformed == CheckChangedEventType.LockPayment)
            {
                source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "LockOriginator", Value = "" + e.LockOriginator });
            }

            // The container carries only the action name and has no children.
            var container = new MessageContainer() { Name = e.ActionPerformed.ToString() };

            source.Containers.Add(container);

            var msgPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.MenuMain, RenrotecEvent.UpdateCheck, MessagePriorityType.Normal, source, true);
            m.Payload = msgPayload;

            return m;
        }

        /// <summary>
        /// Builds a Local-scoped DeviceLocationChanged message on the DeviceControl topic.
        /// BroadcastLocalMessages is copied from e.Destination, so Destination must be non-null.
        /// </summary>
        private RenrotecMessage CreateDeviceLocationChangedMessage(DeviceLocationChangedEventArgs e)
        {
            var m = new RenrotecMessage()
            {
                BroadcastLocalMessages = e.Destination.BroadcastLocalMessages,
                SourceId = e.DeviceId,
                LocationId = e.LocationId,
                Event = RenrotecEvent.DeviceLocationChanged,
                Priority = MessagePriorityType.Normal,
                MessageScope = MessageScopeType.Local,
                SessionId = e.SessionId
            };

            var source = new MessageInfo() { Name = "Source", Value = string.Empty };
            var deviceIdAttrib = new MessageInfoAttrib() { Name = "DeviceId", Value = e.DeviceId.ToString() };
            source.MessageAttrbutes.Add(deviceIdAttrib);
            // The container is empty; receivers learn the action only from its name.
            var container = new MessageContainer() { Name = e.ActionPerformed.ToString() };
            source.Containers.Add(container);

            var msgPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.DeviceControl, RenrotecEvent.DeviceLocationChanged, MessagePriorityType.Normal, source, true);
            m.Payload = msgPayload;

            return m;
        }

        /// <summary>
        /// Converts each object into a MessageInfo named after its runtime type, with one attribute
        /// named payloadName that holds the object's UTF-8 JSON. Null or empty input returns an
        /// empty list, never null, which callers rely on when checking IsNullOrEmpty and when
        /// adding placeholders. A null element would fail at GetType.
        /// </summary>
        private List<MessageInfo> GetPayload<T>(string payloadName, IEnumerable<T> payloadObjects)
        {
            var payloadInfos = new List<MessageInfo>();

            if (!payloadObjects.IsNullOrEmpty())
            {
                foreach (var obj in payloadObjects)
                {
                    var payload = new MessageInfo() { Name = obj.GetType().Name };
                    var payloadAttrib = new MessageInfoAttrib() { Name = payloadName, Value = JsonSerializationUtility.SerializeObject(Encoding.UTF8, obj) };
                    // Gratuities are also written to the debug log with their amount and
                    // serialized form.
                    if (obj is CheckGratuity)
                    {
                        var gr = obj as CheckGratuity;
                        Log.DebugFormat("GRATUITY {0}: {1}", gr.GratuityAmount, payloadAttrib.Value);
                    }
                    payload.MessageAttrbutes.Add(payloadAttrib);
                    payloadInfos.Add(payload);
                }
            }

            return payloadInfos;
        }

        /// <summary>
        /// Builds a SessionClosed notice with the UpdateSessionState event. The session id is
        /// carried in the payload, both as the Session value and as its Id attribute, and not in
        /// the header SessionId. No MessageScope is set here.
        /// </summary>
        private RenrotecMessage CreateSessionClearedMessage(Guid deviceId, Guid locationId, Guid sessionId)
        {
            var m = new RenrotecMessage()
            {
                SourceId = deviceId,
                LocationId = locationId,
                Event = RenrotecEvent.UpdateSessionState,
                Priority = MessagePriorityType.Normal
            };

            var source = new MessageInfo() { Name = "Source", Value = string.Empty };
            var did = new MessageInfoAttrib() { Name = "DeviceId", Value = deviceId.ToString() };
            source.MessageAttrbutes.Add(did);
            var container = new MessageContainer() { Name = "SessionClosed" };
            var sessionObj = new MessageInfo() { Name = "Session", Value = sessionId.ToString() };
            var id = new MessageInfoAttrib() { Name = "Id", Value = sessionId.ToString() };
            sessionObj.MessageAttrbutes.Add(id);
            container.Children.Add(sessionObj);
            source.Containers.Add(container);

            var msgPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.OrderEntrySession, RenrotecEvent.UpdateSessionState, MessagePriorityType.Normal, source, true);
            m.Payload = msgPayload;

            return m;
        }

        /// <summary>
        /// Same payload layout as the session-cleared message. It differs only in using the
        /// SessionStatusChanged event in both the header and the prepared tree.
        /// </summary>
        private RenrotecMessage CreateSessionClosedMessage(Guid deviceId, Guid locationId, Guid sessionId)
        {
            var m = new RenrotecMessage()
            {
                SourceId = deviceId,
                LocationId = locationId,
                Event = RenrotecEvent.SessionStatusChanged,
                Priority = MessagePriorityType.Normal
            };

            var source = new MessageInfo() { Name = "Source", Value = string.Empty };
            var did = new MessageInfoAttrib() { Name = "DeviceId", Value = deviceId.ToString() };
            source.MessageAttrbutes.Add(did);
            var container = new MessageContainer() { Name = "SessionClosed" };
            var sessionObj = new MessageInfo() { Name = "Session", Value = sessionId.ToString() };
            var id = new MessageInfoAttrib() { Name = "Id", Value = sessionId.ToString() };
            sessionObj.MessageAttrbutes.Add(id);
            container.Children.Add(sessionObj);
            source.Containers.Add(container);

            var msgPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.OrderEntrySession, RenrotecEvent.SessionStatusChanged, MessagePriorityType.Normal, source, true);
            m.Payload = msgPayload;

            return m;
        }

        /// <summary>
        /// Builds a session lock or unlock notice whose container is named after lockAction. The
        /// header priority is Normal, while the tree is prepared with High priority.
        /// </summary>
        private RenrotecMessage CreateSessionLockingMessage(Guid deviceId, Guid locationId, Guid sessionId, SessionLockAction lockAction)
        {
            var m = new RenrotecMessage()
            {
                SourceId = deviceId,
                LocationId = locationId,
                Event = RenrotecEvent.UpdateSessionState,
                Priority = MessagePriorityType.Normal
            };

            var source = new MessageInfo() { Name = "Source", Value = string.Empty };
            var did = new MessageInfoAttrib() { Name = "DeviceId", Value = deviceId.ToString() };
            source.MessageAttrbutes.Add(did);
            var container = new MessageContainer() { Name = lockAction.ToString() };
            // Unlike the cleared and closed messages, the Session value is empty here and the id
            // travels only in the Id attribute.
            var sessionObj = new MessageInfo() { Name = "Session", Value = string.Empty };
            var id = new MessageInfoAttrib() { Name = "Id", Value = sessionId.ToString() };
            sessionObj.MessageAttrbutes.Add(id);
            container.Children.Add(sessionObj);
            source.Containers.Add(container);

            var msgPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.OrderEntrySession, RenrotecEvent.UpdateSessionState, MessagePriorityType.High, source, true);
            m.Payload = msgPayload;

            return m;
        }

        /// <summary>
        /// Lists the current session owners as one User child per id under a "UserSessionOwners"
        /// container. An empty list produces an empty container.
        /// </summary>
        private RenrotecMessage CreateSessionOwnerChangedMessage(Guid deviceId, Guid locationId, Guid sessionId, IList<Guid> users)
        {
            var m = new RenrotecMessage();
            m.SourceId = deviceId;
            m.LocationId = locationId;
            m.Event = RenrotecEvent.UpdateSessionState;
            m.Priority = MessagePriorityType.Normal;
            m.MessageScope = MessageScopeType.Local;

            var source = new MessageInfo() { Name = "Source", Value = string.Empty };
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "DeviceId", Value = deviceId.ToString() });
            var container = new MessageContainer() { Name = "UserSessionOwners" };
            // users must be non-null. Order and duplicates are kept exactly as given.
            foreach (var user in users)
            {
                var us = new MessageInfo() { Name = "User", Value = string.Empty };
                us.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "UserId", Value = user.ToString() });
                container.Children.Add(us);
            }
            source.Containers.Add(container);

            var msgPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.OrderEntrySession, RenrotecEvent.UpdateSessionState, MessagePriorityType.High, source, true);
            m.Payload = msgPayload;

            return m;
        }

        /// <summary>
        /// Announces a team number change as a single User child with a TeamNumber attribute. The
        /// id of the user or session is not included in the payload.
        /// </summary>
        private RenrotecMessage CreateSessionTeamNumberChangedMessage(Guid deviceId, Guid locationId, Guid sessionId, int teamNumber)
        {
            var m = new RenrotecMessage()
            {
                SourceId = deviceId,
                LocationId = locationId,
                Event = RenrotecEvent.UpdateSessionState,
                Priority = MessagePriorityType.Normal,
                MessageScope = MessageScopeType.Local
            };

            var source = new MessageInfo() { Name = "Source", Value = string.Empty };
            source.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "DeviceId", Value = deviceId.ToString() });
            var container = new MessageContainer() { Name = "UserSessionTeam" };
            var us = new MessageInfo() { Name = "User", Value = string.Empty };
            us.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "TeamNumber", Value = teamNumber.ToString() });
            container.Children.Add(us);
            source.Containers.Add(container);

            // Prepared with High priority on the OrderEntrySession topic, like the other owner and
            // lock updates.
            var msgPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.OrderEntrySession, RenrotecEvent.UpdateSessionState, MessagePriorityType.High, source, true);
            m.Payload = msgPayload;

            return m;
        }
    }
}
