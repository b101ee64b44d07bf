/*
 * Direction of a cash movement: PaidOut (0) is the default, PaidIn is 1.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable]
    [DataContract]
    public enum PaidOutType
    {
        [EnumMember]
        PaidOut = 0,
        [EnumMember]
        PaidIn = 1
    }
}
