using System;

namespace Renrotec.Common.Events

{
    /// <summary>
    /// Byte-backed: PreOrderUpdate is 0 and PreOrderCancelled is 1.
    /// </summary>
    [Serializable]
    public enum PreOrderChangedEventType : byte
    {
        PreOrderUpdate,
        PreOrderCancelled,
    }

    public delegate void PreOrderChangedEventHandler(object sender, PreOrderChangedEventArgs e);
}
