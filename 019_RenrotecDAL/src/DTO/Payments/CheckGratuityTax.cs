/*
 * Tax entry on a check gratuity; Create gives each new entry a fresh random id and the given tax
 * id, leaving the inherited fields at their defaults.
 */
using Renrotec.DAL.DTO.Taxes;
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    [Serializable()]
    public class CheckGratuityTax : TaxBase
    {
        [DataMember()]
        public Guid CheckGratuityTaxId { get; set; }

        public static CheckGratuityTax Create(Guid taxId)
        {
            return new CheckGratuityTax { CheckGratuityTaxId = Guid.NewGuid(), TaxId = taxId };
        }
    }
}
