/*
 * Carries the device, location and guest count of a table seated by an external system; the values
 * are set once in the constructor and are read-only afterwards.
 */
using System;

namespace Renrotec.GuestEngine.GuestManagement
{
    public class TableSeatedByExternalSystemEventArg : EventArgs
    {
        public Guid DeviceId { get; private set; }

        public Guid LocationId { get; private set; }

        public int GuestCount { get; private set; }

        public TableSeatedByExternalSystemEventArg(Guid deviceId, Guid locationId, int count)
        {
            this.DeviceId = deviceId;
            this.LocationId = locationId;
            this.GuestCount = count;
        }
    }
}
