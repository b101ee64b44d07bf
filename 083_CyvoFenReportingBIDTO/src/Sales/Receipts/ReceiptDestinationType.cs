/*
 * Where a receipt goes: Email (0), Printer (1) or None (2). The default value, 0, is Email, not
 * None.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Receipts
{
    [Serializable, DataContract]
    public enum ReceiptDestinationType
    {
        [EnumMember]
        Email,
        [EnumMember]
        Printer,
        [EnumMember]
        None 
    }
}
