/*
 * Transaction kinds for a check, plus alias names.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Checks
{
    [Serializable, DataContract]
    public enum CheckTransactionType
    {
        [EnumMember]
        Sale,
        [EnumMember]
        NoSale,
        [EnumMember]
        Refund,
        [EnumMember]
        Paidout,
        /// <summary>
        /// The aliases reuse the values 0, 2 and 3 and carry no EnumMember, so a stored value
        /// cannot tell Sales from Sale.
        /// </summary>
        Sales = Sale,
        NewCheck = Sale,
        REFUND = Refund,
        PaidTransaction = Paidout,
    }
}
