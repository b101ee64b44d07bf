/*
 * Steps of a payment transaction, numbered 0 to 4 from NewTransaction to Cancelled.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    [Serializable, DataContract]
    public enum TransactionState
    {
        [EnumMember]
        NewTransaction,
        [EnumMember]
        PreAuthorized,
        [EnumMember]
        Captured,
        [EnumMember]
        Settled,
        [EnumMember]
        Cancelled,
        /// <summary>
        /// Unknown sits at Int32.MaxValue and Initialized at 100, outside that 0 to 4 run.
        /// </summary>
        [EnumMember]
        Unknown=Int32.MaxValue,
        [EnumMember]
        Initialized = 100
    }
    
}
