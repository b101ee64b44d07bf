/*
 * A payment option type pairing an enum name with its int value, plus an external code and Guid
 * id.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class PaymentOptionType
    {
        public string Description { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
        public int ExternalCode { get; set; }
        public string Name { get; set; }
        public Guid PaymentOptionTypeId { get; set; }
    }
}
