/*
 * Where a receipt goes; Email is 0 and so the default, while None is 2, not the unset value.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable]
    [DataContract]
    public enum ReceiptDestinationType
    {
        [EnumMember]
        Email = 0,
        [EnumMember]
        Printer = 1,
        [EnumMember]
        None = 2,
        [EnumMember]
        Offsite = 3,
        [EnumMember]
        FinanceReciept = 4
    }
}
