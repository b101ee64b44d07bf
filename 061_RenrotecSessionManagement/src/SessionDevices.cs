/*
 * Tracks which network devices take part in sessions, in two thread-synchronized tables keyed by
 * device id: one maps each device to its IP address and the other to its current location.
 * Location changes, and the start and end of order entry, are announced through the
 * DeviceLocationChanged event, which handlers receive synchronously on the calling thread.
 * Removing a device clears both its address and its location, and the location removal is what
 * raises the Removed event. Custom serialization writes and reads only the two tables, so event
 * subscribers are not carried across serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Data;
using System.Runtime;
using System.Runtime.Serialization;
using System.Transactions;
using System.Web;
using System.Reflection;

using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using log4net;
using Renrotec.Common.Events;
using Renrotec.Common.Session;

namespace Renrotec.SessionManagement
{
    /// <summary>
    /// This class provides a set of computers (network devices) that are managed by a session.
    /// This inclues all computers who are either originating (control) or listening within a session.
    /// </summary>
    [Serializable()]
    public class SessionDevices : ISerializable
    {
        /// <summary>
        /// Device id to IPAddress; each device holds one address, but the same address may be
        /// stored under several devices.
        /// </summary>
        private readonly Hashtable _devices;
        /// <summary>
        /// Device id to location id; a device is in at most one location at a time.
        /// </summary>
        private readonly Hashtable _locations;

        private static readonly ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SessionDevices()
        {
            _devices = Hashtable.Synchronized(new Hashtable());

            _locations = Hashtable.Synchronized(new Hashtable());
        }

        private Hashtable Devices { get { return _devices; } }

        private Hashtable Locations { get { return _locations; } }

        public event DeviceLocationChangedEventHandler DeviceLocationChanged;

        protected virtual void OnDeviceLocationChanged(DeviceLocationChangedEventArgs e)
        {
            if (DeviceLocationChanged != null)
            {
                DeviceLocationChanged(this, e);
            }
        }

        public int DevicesCount { get { return Devices.Count; } }

        public int LocationsCount { get { return Locations.Count; } }

        public Dictionary<Guid, Guid> GetAllDeviceLocationAttachments()
        {
            return Locations.OfType<DictionaryEntry>().ToDictionary(de => (Guid)de.Key, de => (Guid)de.Value);
        }

        public Dictionary<Guid, byte[]> GetAllAttachedDevices()
        {
            // GetAddressBytes gives 4 bytes for an IPv4 address and 16 for IPv6.
            return this.Devices.OfType<DictionaryEntry>().ToDictionary(de => (Guid)de.Key, de => ((IPAddress)de.Value).GetAddressBytes());
        }

        public void Add(Guid deviceId, IPAddress ipAddr)
        {
            // The indexer inserts or overwrites, so adding a known device replaces its address
            // instead of throwing.
            Devices[deviceId] = ipAddr;
        }

        public void Remove(Guid deviceId)
        {
            Devices.Remove(deviceId);
            // Also drops the location, so a removed device leaves no stale location entry; the
            // event fires only if it had one.
            RemoveLocation(deviceId);
        }

        public bool Contains(Guid deviceId)
        {
            return Devices.ContainsKey(deviceId);
        }

        public bool Contains(IPAddress ipAddr)
        {
            // ContainsValue scans every entry and compares with IPAddress.Equals, so two separate
            // instances of the same address match.
            return Devices.ContainsValue(ipAddr);
        }

        public IPAddress GetIPAddress(Guid deviceId)
        {
            return Devices[deviceId] as IPAddress;
        }

        public Guid GetDevice(IPAddress ipAddr)
        {
            if (Devices.ContainsValue(ipAddr))
            {
                // Hashtable order is not defined, so when several devices share this address, the
                // one returned is whichever the scan reaches first.
                foreach (DictionaryEntry de in Devices)
                {
                    Guid id = (Guid)de.Key;

                    if (((IPAddress)de.Value).Equals(ipAddr))
                        return id;
                }
            }
            return Guid.Empty;
        }


        public void Add(Guid deviceId, Guid locationId, Guid sessionId)
        {
            // Upsert: a device already placed elsewhere is moved to the new location rather than
            // added twice.
            if (Locations.Contains(deviceId))
            {
                Locations[deviceId] = locationId;
            }
            else
            {
                Locations.Add(deviceId, locationId);
            }

            Log.DebugFormat("Device {0} added to location {1}", deviceId, locationId);
            // Added is raised on every call, even when the device was already at this location,
            // and it carries the session id.
            OnDeviceLocationChanged(new DeviceLocationChangedEventArgs(deviceId, locationId, DeviceLocationChangedEventType.Added, sessionId));

        }


        public void NotifyListenersOnStartOrder(Guid deviceId, Guid locationId, Guid sessionId)
        {
            Log.DebugFormat("Notify listeners of start order.");
            OnDeviceLocationChanged(new DeviceLocationChangedEventArgs(deviceId, locationId, DeviceLocationChangedEventType.StartOrderEntry, sessionId));
        }

        public Guid GetLocation(Guid deviceId)
        {
            if (Locations.Contains(deviceId))
            {
                return (Guid)Locations[deviceId];
            }
            else
            {
                return Guid.Empty;
            }
        }

        public IList<LocationDevices> GetLocationDeviceList()
        {
            Dictionary<Guid, LocationDevices> _tmp = new Dictionary<Guid, LocationDevices>();
            // Groups devices by location; for example, devices A and B at L1 and C at L2 give two
            // entries, L1 with [A, B] and L2 with [C], in no fixed order.
            foreach (DictionaryEntry de in Locations)
            {
                Guid deviceId = (Guid)de.Key;
                Guid locationId = (Guid)de.Value;
                if (!_tmp.ContainsKey((Guid)de.Value))
                {
                    LocationDevices _locationDevice = new LocationDevices();
                    _locationDevice.LocationId = locationId;
                    _locationDevice.Devices.Add(deviceId);
                    _tmp.Add(_locationDevice.LocationId, _locationDevice);
                }
                else
                {
                    _tmp[locationId].Devices.Add(deviceId);
                }
            }

            return _tmp.Values.ToList();

        }

        public IList<Guid> GetDevicesByLocationId(Guid locationId)
        {
            List<Guid> devicesList = new List<Guid>();

            // When no device is at the location, the full scan is skipped and an empty list is
            // returned.
            if (Locations.ContainsValue(locationId))
            {
                foreach (DictionaryEntry de in Locations)
                {
                    Guid deviceId = (Guid)de.Key;
                    if ((Guid)de.Value == locationId) devicesList.Add(deviceId);
                }
            }

            devicesList.TrimExcess();
            return devicesList;
        }

        public void RemoveLocation(Guid deviceId)
        {
            if (Locations.Contains(deviceId))
            {
                Guid locationId = (Guid)Locations[deviceId];
                Locations.Remove(deviceId);
                Log.DebugFormat("Device {0} added to location {1}", deviceId, locationId);
                // This Removed event carries no session id, unlike the Added and order-entry
                // events.
                OnDeviceLocationChanged(new DeviceLocationChangedEventArgs(deviceId, locationId, DeviceLocationChangedEventType.Removed));
            }
        }

        public void NotifyListenersOnEndOrder(Guid deviceId, Guid locationId, Guid sessionId)
        {
            Log.DebugFormat("Notify listeners of start order.");
            OnDeviceLocationChanged(new DeviceLocationChangedEventArgs(deviceId, locationId, DeviceLocationChangedEventType.EndOrderEntry, sessionId));
        }

		#region Custom Serialization
		/// <summary>
		/// Deserialization constructor; the key names must match those written in GetObjectData
		/// below.
		/// </summary>
		private SessionDevices(SerializationInfo info, StreamingContext context)
		{
			this._devices = (Hashtable)info.GetValue("SessionDevices", typeof(Hashtable));
			this._locations = (Hashtable)info.GetValue("DeviceLocations", typeof(Hashtable));
		}


		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("SessionDevices", this.Devices, typeof(Hashtable));
			info.AddValue("DeviceLocations", this.Locations, typeof(Hashtable));
		}

		#endregion
	}


}
