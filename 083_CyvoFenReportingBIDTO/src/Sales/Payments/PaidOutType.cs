/*
 * Tells whether a cash movement is a paid-out (0) or a paid-in (1).
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    [Serializable, DataContract]
    public enum PaidOutType
    {
        [EnumMember]
        PaidOut,
        [EnumMember]
        PaidIn
    }
}
