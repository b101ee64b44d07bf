/*
 * Says who processed a payment: no one (None, 0), a guest, staff, or Web (3).
 */
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    [DataContract]
    public enum ProcessedByType
    {
        [EnumMember]
        None,
        [EnumMember]
        Guest,
        [EnumMember]
        Staff,
        [EnumMember]
        Web
    }
}
