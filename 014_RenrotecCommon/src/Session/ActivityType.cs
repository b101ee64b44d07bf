using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Session
{
    [Serializable]
    [DataContract]
    public enum ActivityType
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Created = 1,
        [EnumMember]
        Seated = 2,
        [EnumMember]
        PreAuthorized = 3,
        [EnumMember]
        AgeVerified = 4,
        [EnumMember]
        SentToKitchen = 5,
        [EnumMember]
        Moved = 6,
        [EnumMember]
        PriceAdjusted = 7,
        [EnumMember]
        CheckPaid = 8,
        [EnumMember]
        PaymentVoided = 9,
        [EnumMember]
        PaymentRefunded = 10,
        [EnumMember]
        Scheduled = 11,
        [EnumMember]
        Activated = 12,

        /// <summary>
        /// Reopened and Archived take 254 and 255, the top of the byte range, leaving room below
        /// for more lifecycle values.
        /// </summary>
        [EnumMember]
        Reopened = 254,

        [EnumMember]
        Archived = 255,

        /// <summary>
        /// Ownership and team values continue from 256, so these values exceed a byte.
        /// </summary>
        [EnumMember]
        OwnerAdded = 256,
        [EnumMember]
        OwnerRemoved = 257,
        [EnumMember]
        OwnerAssigned = 258,

        [EnumMember]
        TeamUserAdded = 259,
        [EnumMember]
        TeamUserRemoved = 260,
    }
}
