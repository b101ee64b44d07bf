/*
 * Order-level tax totals (owed, forgiven and overall) with per-tax lines. The adjustment and
 * recalculation responses embed this beside their per-check tax results.
 */
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class OrderTaxResponse
    {
        public OrderTaxResponse()
        {
            // The list is created here, so embedding responses get a non-null Taxes list.
            Taxes = new List<CheckTax>();
        }

        [DataMember]
        public decimal TaxOwed { get; set; }

        [DataMember]
        public decimal TaxForgiven { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public List<CheckTax> Taxes { get; set; }
    }
}
