/*
 * Holds one tax entry for a sale: the tax identifier and the amounts of tax, tax forgiven and tax
 * owed.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Taxes
{
    public interface ITaxBase
    {
        [DataMember]
        Guid TaxId { get; set; }
        [DataMember]
        decimal Tax { get; set; }
        [DataMember]
        decimal Forgiven { get; set; }
        [DataMember]
        decimal Owed { get; set; }
    }
}
