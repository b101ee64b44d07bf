using System;

namespace Renrotec.Common.Events
{
    /// <summary>
    /// Numbered implicitly from Attached = 0, so only appending new members keeps existing values
    /// stable.
    /// </summary>
    [Serializable]
    public enum DeviceLocationChangedEventType
    {
        Attached,
        Detached,
        Moved,
        StartOrder,
        EndOrder,
        Added,
        EndOrderEntry,
        Removed,
        StartOrderEntry,
    }

    public delegate void DeviceLocationChangedEventHandler(object sender, DeviceLocationChangedEventArgs e);
}
