using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// The members here carry EnumMember attributes, like the other payment enums.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum CardInfoReference
    {
        [EnumMember]
        CardNumber = 0,
        [EnumMember]
        PhoneNumber = 1,
        [EnumMember]
        GiftCardInquiry = 2
    }
}
