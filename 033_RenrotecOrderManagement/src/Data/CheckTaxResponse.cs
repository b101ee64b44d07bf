/*
 * Tax result for a single check identified by CheckId. It holds the owed, forgiven and overall tax
 * amounts and the per-tax lines.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class CheckTaxResponse
    {
        /// <summary>
        /// Taxes starts empty, so the per-tax list is not null on a fresh instance.
        /// </summary>
        public CheckTaxResponse()
        {
            Taxes = new List<CheckTax>();
        }

        [DataMember]
        public Guid CheckId { get; set; }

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
