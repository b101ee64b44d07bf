/*
 * Describes a payment option with external code and active flag, holding its type both as a Guid
 * key and a virtual object.
 */
using System;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class PaymentOption
    {
        public System.Guid PaymentOptionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public System.Guid PaymentOptionTypeId { get; set; }
        public int ExternalCode { get; set; }
        public bool IsActive { get; set; }
        public virtual PaymentOptionType PaymentOptionType { get; set; }
    }
}
