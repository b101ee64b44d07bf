using System;

namespace Renrotec.Common.Events
{
    /// <summary>
    /// Byte-backed and numbered implicitly from 0; appending keeps existing values.
    /// </summary>
    [Serializable]
    public enum ListenerChangedEventType : byte
    {
        ListenerAdded,
        ListenerRemoved,
        SessionRemoved,
        Added,
        Removed,
        Unregistered,
    }

    public delegate void ListenersChangedEventHandler(object sender, ListenersChangedEventArgs e);
}
