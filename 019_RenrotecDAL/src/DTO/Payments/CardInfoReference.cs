using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// The members here carry no EnumMember attribute, unlike the other payment enums.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum CardInfoReference
    {
        CardNumber = 0,
        PhoneNumber = 1,
        GiftCardInquiry = 2
    }
}
