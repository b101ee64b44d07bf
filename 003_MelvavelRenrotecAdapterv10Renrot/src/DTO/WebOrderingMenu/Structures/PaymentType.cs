/*
 * Serializable data-contract enum of payment kinds with explicit values 0 to 6. Unknown sits apart
 * at 255, which still fits in a byte, so new kinds can take values after 6 without moving it.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    [Serializable]
    [DataContract]
    public enum PaymentType
    {
        [EnumMember]
        Cash = 0,
        [EnumMember]
        CreditCard = 1,
        [EnumMember]
        DebitCard = 2,
        [EnumMember]
        GiftCard = 3,
        [EnumMember]
        DepositApplied = 4,
        [EnumMember]
        Alternate = 5,
        [EnumMember]
        CompCard = 6,
        [EnumMember]
        Unknown = 255
    }
}
