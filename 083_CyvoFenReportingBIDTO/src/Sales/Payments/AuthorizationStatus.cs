/*
 * Lists payment authorization outcomes from Unknown at 0 to Pending at 3.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    [Serializable]
    [DataContract]
    public enum AuthorizationStatus
    {
        [EnumMember()]
        Unknown,
        [EnumMember()]
        Approved,
        [EnumMember()]
        Declined,
        [EnumMember()]
        Pending,
        /// <summary>
        /// COMPLETED and Paid are aliases of Approved, value 1.
        /// </summary>
        COMPLETED = Approved,
        Paid = Approved
    }
}
