/*
 * Marks an order or line as a Sale, value 0 and default, or a Refund, value 1.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Orders
{
    [Serializable]
    [DataContract]
    public enum OrderTransactionType
    {
        [EnumMember()]
        Sale,
        [EnumMember()]
        Refund
    }
}
