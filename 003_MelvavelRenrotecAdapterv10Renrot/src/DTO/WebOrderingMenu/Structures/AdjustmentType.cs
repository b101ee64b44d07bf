/*
 * Lists adjustment kinds with fixed integer values from 0 to 5. EnumMember with no Value
 * serializes each member under its own name.
 */
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    public enum AdjustmentType
    {
        [EnumMember]
        Void = 0,
        [EnumMember]
        Comp = 1,
        [EnumMember]
        Discount = 2,
        [EnumMember]
        TimeClock = 3,
        [EnumMember]
        Refund = 4,
        [EnumMember]
        TaxExempt = 5
    }
}
