/*
 * Kinds of event recorded against a session. IAuditLog stores one of these in each entry.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.UserSessions
{
    [Serializable, DataContract]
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
        /// <summary>
        /// Values run from 0 to 12 without gaps, then jump to 254 for Reopened and 255 for
        /// Archived.
        /// </summary>
        [EnumMember]
        Activated=12,
        [EnumMember]
        Reopened=254, 
        [EnumMember]
        Archived= 255,
        /// <summary>
        /// The owner events use 256 to 258. These are above the byte range, which the enum's int
        /// underlying type allows.
        /// </summary>
        [EnumMember]
        OwnerAdded =256,
        [EnumMember]
        OwnerRemoved=257,
        [EnumMember]
        OwnerAssigned = 258
    }
}
