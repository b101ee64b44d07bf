using System;

namespace Renrotec.Common.Topic
{
    /// <summary>
    /// Backed by long so single-bit members can go past 2^31: Locations is 2^31 and
    /// UserSessionChanged is 2^53.
    /// </summary>
    [Serializable]
    [Flags]
    public enum RenrotecTopic : long
    {
        None = 0,

        Administration = 1,

        Configuration = 2,

        TimeCard = 3,

        Ordering = 4,

        Socket = 8,
        
        Session = 22,

        Seating = 50,

        Payment = 100,

        Table = 296,
        
        Device = 598,

        CustomerService = 1298,

        Tax = 4132,

        Cache = 8264,

        CustomerDisplay = 16534,
        /// <summary>
        /// From BdEngine on, each member is its own power of two, 2^15 through 2^53, so these
        /// members can be combined with | and tested with HasFlag.
        /// </summary>
        BdEngine = 32768,
        Broadcast = 65536,
        CDEngine = 131072,
        CDSessionData = 262144,
        CheckOrderTopic = 524288,
        CommonOrderChangedTopic = 1048576,
        CommonPrintTopic = 2097152,
        CommonUserDisplayChangedTopic = 4194304,
        CustomerDisplaySubscribeKey = 8388608,
        DatabaseEvents = 16777216,
        DeviceControl = 33554432,
        DeviceManagementEvents = 67108864,
        GiftCardTransaction = 134217728,
        GroupHandlesChannel = 268435456,
        KitchenLoginEvents = 536870912,
        LocationTransactionMgmt = 1073741824,
        Locations = 2147483648L,
        MenuMain = 4294967296L,
        Notification_Device = 8589934592L,
        Order = 17179869184L,
        OrderEntryMain = 34359738368L,
        OrderEntrySession = 68719476736L,
        OrderSubmitted = 137438953472L,
        POSCDSessionChanged = 274877906944L,
        POSSessionLock = 549755813888L,
        PaymentOut = 1099511627776L,
        PaymentScope = 2199023255552L,
        SeatingManagementCommands = 4398046511104L,
        SendToSeatingManagement = 8796093022208L,
        SessionChanged = 17592186044416L,
        SessionData = 35184372088832L,
        SessionPrivate = 70368744177664L,
        SiteBroadcast = 140737488355328L,
        System = 281474976710656L,
        SystemManagement = 562949953421312L,
        TPS100 = 1125899906842624L,
        TimeClock = 2251799813685248L,
        UpdateData = 4503599627370496L,
        UserSessionChanged = 9007199254740992L,
    }
}
