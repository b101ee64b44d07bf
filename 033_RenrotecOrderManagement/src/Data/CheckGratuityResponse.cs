/*
 * Result entry for one gratuity on a check. It gives the check and gratuity ids, the gratuity and
 * tax amounts, the originating device id, and the gratuity tax lines.
 */
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class CheckGratuityResponse
    {
        /// <summary>
        /// The tax lines start as an empty list, so a gratuity with no tax serializes an empty
        /// list.
        /// </summary>
        public CheckGratuityResponse()
        {
            CheckGratuityTaxes = new List<CheckGratuityTax>();
        }

        [DataMember]
        public Guid CheckGratuityId { get; set; }

        [DataMember]
        public Guid GratuityId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public decimal GratuityAmount { get; set; }

        [DataMember]
        public Guid OriginatingDeviceId { get; set; }

        [DataMember]
        public decimal GratuityTaxAmount { get; set; }

        [DataMember]
        public List<CheckGratuityTax> CheckGratuityTaxes { get; set; }
    }
}
