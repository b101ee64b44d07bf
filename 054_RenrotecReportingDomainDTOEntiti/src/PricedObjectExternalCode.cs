/*
 * Records an integer external code for an account under its own Guid key. Unlike most classes
 * here, AccountId is required.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class PricedObjectExternalCode
    {
        public PricedObjectExternalCode()
        {
        }
    
        public System.Guid PricedObjectExternalCodeId { get; set; }
        public System.Guid AccountId { get; set; }
        public int ExternalCode { get; set; }
    }

}
