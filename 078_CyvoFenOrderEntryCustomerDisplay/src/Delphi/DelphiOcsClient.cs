/*
 * Drives a Delphi OCS order display over a socket connection. Each ICustomerDisplay call builds
 * its byte packets through DelphiOcsPacketCommands and hands them to Send as one batch. Send holds
 * a single lock for the whole batch, replaces the connection when it reports not connected, and
 * writes the packets in order. ItemPackets lists an item's line, each component with its serving
 * options, and then the item's own serving options. Every item, adjustment, gratuity and payment
 * event ends with the totals packet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using log4net;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace CyvoFen.OrderEntry.CustomerDisplay.Delphi
{
    /// <summary>
    /// Delphi OCS LED display reached over TCP at the configured address and port (ComPort);
    /// each order event is sent as the controller's packets followed by the order totals.
    /// </summary>
    internal class DelphiOcsClient : ICustomerDisplay, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Guards _connection and the whole write sequence, so the packets of two concurrent calls
        /// never interleave on the socket.
        /// </summary>
        private readonly object _sync = new object();
        private readonly DelphiOcsPacketCommands _commands;
        private readonly string _host;
        private readonly int _port;
        private readonly int _deviceType;
        /// <summary>
        /// Not readonly, because Send swaps in a new connection object whenever the current one
        /// reports not connected.
        /// </summary>
        private ISocketConnection _connection;

        public DelphiOcsClient(Renrotec.DAL.CustomerDisplay dto, DelphiOcsPacketCommands commands)
            : this(dto, commands, new SocketConnection())
        {
        }

        /// <summary>
        /// Takes the connection as a parameter so any ISocketConnection can be supplied. The public
        /// constructor passes a new SocketConnection.
        /// </summary>
        internal DelphiOcsClient(Renrotec.DAL.CustomerDisplay dto, DelphiOcsPacketCommands commands, ISocketConnection connection)
        {
            _commands = commands;
            _host = dto.IpAddress;
            // A display record with no ComPort gets port 0.
            _port = dto.ComPort ?? 0;
            _deviceType = dto.DeviceType;
            _connection = connection;
        }

        /// <summary>
        /// Returns false instead of throwing when connecting or writing fails; the void callers
        /// drop this result. A write that reports false closes the connection and skips the rest of
        /// the batch, so the next call reconnects.
        /// </summary>
        private bool Send(params byte[][] packets)
        {
            lock (_sync)
            {
                try
                {
                    if (!_connection.Connected)
                    {
                        // Reconnects through a fresh object from NewConnection. The new object is
                        // kept even if Connect throws, so the next call sees it as not connected
                        // and tries again.
                        _connection = _connection.NewConnection();
                        _connection.Connect(_host, _port);
                    }
                    foreach (var packet in packets)
                    {
                        // .Result blocks on each write inside the lock, so packets go out strictly
                        // one after another. An exception from the write lands in the catch below.
                        if (!_connection.WriteAsync(packet, 0, packet.Length).Result)
                        {
                            Log.WarnFormat("Unable to write to Delphi OCS display at {0}:{1}", _host, _port);
                            _connection.Close();
                            return false;
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Warn(string.Format("Delphi OCS display at {0}:{1} is not reachable", _host, _port), ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Yields lazily, with components and options numbered from 0 by list position, each tagged
        /// with the item's ExternalCode, or 0 if it has none. Null lists count as empty. For
        /// example, an item with two components, where the first has one serving option, plus one
        /// item serving option gives five packets: item, component 0, its option, component 1, item
        /// option.
        /// </summary>
        private IEnumerable<byte[]> ItemPackets(UserSession session, OrderItem item)
        {
            var itemCode = item.ExternalCode ?? 0;
            yield return _commands.AddOrderItem(session, item);
            var components = item.Components ?? new List<OrderItemComponent>();
            for (var i = 0; i < components.Count; i++)
            {
                yield return _commands.AddItemComponent(itemCode, i, components[i]);
                foreach (var option in components[i].MenuItemComponentServingOptions ?? new List<OrderItemServingOption>())
                    yield return _commands.AddComponentServingOption(itemCode, i, option);
            }
            var servingOptions = item.ServingOptions ?? new List<OrderItemServingOption>();
            for (var i = 0; i < servingOptions.Count; i++)
                yield return _commands.AddItemServingOption(itemCode, i, servingOptions[i]);
        }

        public void ClearScreen()
        {
            Send(_commands.ClearOrderCommand());
        }

        public Task DisplayText(string text)
        {
            // Send runs synchronously, so the returned task is already complete and carries
            // nothing but the finished send.
            return Task.FromResult(Send(_commands.DisplayMessageCommand(text)));
        }

        public void ShowAddedItem(UserSession session, OrderItem item)
        {
            Send(ItemPackets(session, item).Concat(new[] { _commands.ShowOrderTotal(session) }).ToArray());
        }

        public void ShowAddedItems(UserSession session)
        {
            // Re-sends every item of the session's order, followed by a single totals packet.
            Send(session.Order.OrderItems.SelectMany(i => ItemPackets(session, i)).Concat(new[] { _commands.ShowOrderTotal(session) }).ToArray());
        }

        public void ShowRemovedItems(UserSession session, IEnumerable<OrderItem> items)
        {
            Send(items.Select(i => _commands.DeleteItem(i)).Concat(new[] { _commands.ShowOrderTotal(session) }).ToArray());
        }

        public void ShowUpdatedItems(UserSession session, IEnumerable<OrderItem> items)
        {
            // Each updated item is sent as a delete followed by all its packets again, item by
            // item. One totals packet closes the batch.
            Send(items.SelectMany(i => new[] { _commands.DeleteItem(i) }.Concat(ItemPackets(session, i)))
                .Concat(new[] { _commands.ShowOrderTotal(session) }).ToArray());
        }

        public void ShowAdjustmentsApplied(UserSession session, IEnumerable<OrderItem> orderItems, IEnumerable<OrderAdjustment> adjustments)
        {
            Send(adjustments.Select(a => _commands.AddRemoveOrderDiscount(a)).Concat(new[] { _commands.ShowOrderTotal(session) }).ToArray());
        }

        public void ShowAdjustmentsRemoved(UserSession session, IEnumerable<OrderItem> orderItems, IEnumerable<OrderAdjustment> adjustments)
        {
            Send(adjustments.Select(a => _commands.AddRemoveOrderDiscount(a, false)).Concat(new[] { _commands.ShowOrderTotal(session) }).ToArray());
        }

        public void ShowGratuityAdded(UserSession session, CheckGratuity gratuity)
        {
            Send(_commands.AddRemoveCheckGratuity(gratuity), _commands.ShowOrderTotal(session));
        }

        public void ShowGratuityRemoved(UserSession session, CheckGratuity gratuity)
        {
            Send(_commands.AddRemoveCheckGratuity(gratuity, false), _commands.ShowOrderTotal(session));
        }

        /// <summary>
        /// Only the totals are refreshed; the check and payment themselves are not sent to the
        /// display.
        /// </summary>
        public void ShowPayment(UserSession session, Check check, Payment payment)
        {
            Send(_commands.ShowOrderTotal(session));
        }

        public void StartNewOrder()
        {
            Send(_commands.StartNewOrder());
        }

        public void EndOrder()
        {
            Send(_commands.EndOrderCommand());
        }

        public int GetDeviceType()
        {
            return _deviceType;
        }

        public void Dispose()
        {
            // Closes whichever connection object Send last stored.
            _connection.Close();
        }
    }
}
