/*
 * Serializable byte-backed enum whose six values run from Starting (0) to Shutdown (5).
 */
using System;

namespace Renrotec.SessionManagement
{
    [Serializable]
    public enum SessionManagerActionTypes : byte
    {
        Starting = 0,
        Initializing,
        Started,
        Saving,
        Stopping,
        Shutdown
    }
}
