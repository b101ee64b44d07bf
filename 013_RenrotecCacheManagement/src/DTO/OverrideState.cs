/*
 * Defines five serializable override states for opening and closing, plus aliases that map other
 * naming schemes onto those same underlying values, so aliased and canonical names compare equal.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.CacheManagement.DTO
{
    [DataContract]
    [Serializable]
    public enum OverrideState
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        OpenExpiresNextNormalClosing,
        [EnumMember]
        OpenIndefinite,
        [EnumMember]
        ClosedExpiresNextNormalOpening,
        [EnumMember]
        ClosedIndefinite,

        // The names 010 and 070 use for the same states.
        Auto = None,
        DeTouched = None,
        /// <summary>
        /// Aliases carry no EnumMember attribute and share values with marked members, so
        /// serializing or printing an alias may emit a different name with the same value.
        /// </summary>
        Open = OpenExpiresNextNormalClosing,
        OpenOverrideClosed = OpenExpiresNextNormalClosing,
        ForceOpen = OpenIndefinite,
        Closed = ClosedExpiresNextNormalOpening,
        CloseOverrideOpened = ClosedExpiresNextNormalOpening,
        ForceClosed = ClosedIndefinite
    }
}
