/*
 * Serializable set of five decimal totals (gross, net and qualifying sales, tip share amount and
 * tips paid out) that mirrors the per-cashout figures on Cashout.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MoneyManagement
{
    /// <summary>
    /// Sales and tip share totals of a cashout.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TipShareData
    {
        [DataMember]
        public decimal GrossSales { get; set; }

        [DataMember]
        public decimal NetSales { get; set; }

        [DataMember]
        public decimal QualifyingSales { get; set; }

        [DataMember]
        public decimal TipShareAmount { get; set; }

        [DataMember]
        public decimal TipsPaidout { get; set; }
    }
}
