using System;
using System.Runtime.Serialization;

namespace Renrotec.CacheManagement.DTO
{
    /// <summary>
    /// The enum is marked for both DataContract and binary serialization, so renaming or reordering
    /// members changes the stored and sent values.
    /// </summary>
    [DataContract]
    [Serializable]
    public enum OverrideState
    {
        /// <summary>
        /// The default value; no override is in force.
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// The override keeps the site open and ends at the next normal closing time.
        /// </summary>
        [EnumMember]
        OpenExpiresNextNormalClosing,
        [EnumMember]
        OpenIndefinite,
        /// <summary>
        /// The override keeps the site closed and ends at the next normal opening time.
        /// </summary>
        [EnumMember]
        ClosedExpiresNextNormalOpening,
        [EnumMember]
        ClosedIndefinite
    }
}
