/*
 * Serializable pair of a drawer's starting bank amount and its cash on hand, both decimal.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Dsr
{
    [Serializable]
    [DataContract]
    public class DrawerAmount
    {
        [DataMember]
        public decimal StartingBankAmount { get; set; }
        [DataMember]
        public decimal CashOnHand { get; set; }
    }
}
