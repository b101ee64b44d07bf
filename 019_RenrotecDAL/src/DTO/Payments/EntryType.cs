/*
 * Ways a card or payment number can be entered, with many alias names that reuse another member's
 * number, mostly Manual (0) or Swipe (1), instead of having their own.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable]
    [DataContract]
    public enum EntryType
    {
        [EnumMember]
        Manual = 0,
        [EnumMember]
        Swipe = 1,
        [EnumMember]
        CardFile = 2,
        [EnumMember]
        ExternalSwipe = 3,
        [EnumMember]
        ManualEncrypted = 4,
        [EnumMember]
        UseDevice = 5,
        [EnumMember]
        UseDeviceKeypad = 6,
        [EnumMember]
        CardInserted = 7,
        /// <summary>
        /// CardSwipe, MSR, SwipedCard and Swiped all equal Swipe (1).
        /// </summary>
        [EnumMember]
        CardSwipe = Swipe,
        [EnumMember]
        Chip = 9,
        [EnumMember]
        ContactlessSwiped = 10,
        [EnumMember]
        Ecommerce = 11,
        [EnumMember]
        ForceSecureDevice = 12,
        [EnumMember]
        Insert = 13,
        /// <summary>
        /// KEYED, KeyEntry, MagStripeKeyed, Keyed, Manually and ManuallyEntered all equal Manual
        /// (0), which is also the default; ManualEntry (19) is a separate value.
        /// </summary>
        [EnumMember]
        KEYED = Manual,
        [EnumMember]
        KeyEntry = Manual,
        [EnumMember]
        KeyedSecureStorage = 16,
        [EnumMember]
        MSR = Swipe,
        [EnumMember]
        MagStripeKeyed = Manual,
        [EnumMember]
        ManualEntry = 19,
        [EnumMember]
        ManualReaderSwiped = 20,
        [EnumMember]
        ManualSwiped = 21,
        /// <summary>
        /// Printed refers forward to PrintedNumber and so takes 23; C# allows this order.
        /// </summary>
        [EnumMember]
        Printed = PrintedNumber,
        [EnumMember]
        PrintedNumber = 23,
        [EnumMember]
        Scanned = 24,
        [EnumMember]
        SecureDevice = 25,
        [EnumMember]
        SnapInsert = 26,
        [EnumMember]
        SnapSwipe = 27,
        [EnumMember]
        SwipeOrDip = 28,
        /// <summary>
        /// SwipedCard points to Swiped, which itself equals Swipe, so it resolves to 1.
        /// </summary>
        [EnumMember]
        SwipedCard = Swiped,
        [EnumMember]
        Tap = 30,
        [EnumMember]
        Uid = 31,
        [EnumMember]
        Unknown = 32,
        [EnumMember]
        Keyed = Manual,
        [EnumMember]
        Swiped = Swipe,
        [EnumMember]
        Manually = Manual,
        [EnumMember]
        ManuallyEntered = Manual
        
    }

}
