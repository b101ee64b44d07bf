using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Renrotec.Common.Session
{
    /// <summary>
    /// Numbered implicitly from Standard = 0, so inserting or reordering shifts every later
    /// integer. DataContract serialization writes member names, so renaming a member breaks it as
    /// well.
    /// </summary>
    [DataContract]
    public enum UserSessionHandling
    {
        [EnumMember]
        Standard,
        [EnumMember]
        PreOrder,
        [EnumMember]
        ParkedOrder,
        [EnumMember]
        AdvanceOrder,
        [EnumMember]
        Advance,
        [EnumMember]
        AdvancedOrder,
        [EnumMember]
        Incubator,
        [EnumMember]
        LeaveParked,
        [EnumMember]
        LocationSharedControlled,
        [EnumMember]
        Manual,
        [EnumMember]
        NoReceiptPrintNoKDSMessages,
        [EnumMember]
        OnlineOrder,
        [EnumMember]
        OnlineTakeout,
        [EnumMember]
        PRE_ORDER,
        [EnumMember]
        Parked,
        [EnumMember]
        QuickService,
        [EnumMember]
        Regular,
        [EnumMember]
        Scheduled,
        [EnumMember]
        ShrinkWithPaymentsAndCustomer,
        [EnumMember]
        Unattended,
    }
}
