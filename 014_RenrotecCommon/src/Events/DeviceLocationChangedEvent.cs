using System;

namespace Renrotec.Common.Events
{
    [Serializable]
    public enum DeviceLocationChangedEventType
    {
        Attached,
        Detached,
        Moved,
        StartOrder,
        EndOrder,
    }

    public delegate void DeviceLocationChangedEventHandler(object sender, DeviceLocationChangedEventArgs e);
}
