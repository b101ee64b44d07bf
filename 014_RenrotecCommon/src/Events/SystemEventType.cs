using System;

namespace Renrotec.Common.Events
{
    /// <summary>
    /// Byte-backed and numbered implicitly: SystemInit is 0, SystemAlertNormal is 9.
    /// </summary>
    [Serializable]
    public enum SystemEventType : byte
    {
        SystemInit,
        SystemUp,
        SystemShuttingDown,
        SystemDown,
        EndOfDayInit,
        EndOfDayComplete,
        SiteOpen,
        Global,
        SystemAlert,
        SystemAlertNormal,
    }
}
