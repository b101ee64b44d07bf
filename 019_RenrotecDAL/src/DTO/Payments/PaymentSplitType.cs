using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// None is zero, so a payment with no split type set reads as not split.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum PaymentSplitType
    {
        // Summary:
        //     Payment has not been split.
        [EnumMember]
        None = 0,
        //
        // Summary:
        //     Payment has been split by Amount.
        [EnumMember]
        Amount = 1,
        //
        // Summary:
        //     Payment has been split Evenly.
        [EnumMember]
        EvenAmount = 2
    }
}
