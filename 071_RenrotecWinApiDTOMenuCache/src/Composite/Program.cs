/*
 * Describes a program with external code, an active flag and flags for whether activation, reload
 * and cashout are supported, tied to a payment option by Guid.
 */
using System;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class Program
    {
        public System.Guid ProgramId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int ExternalCode { get; set; }
        public bool ActivationSupported { get; set; }
        public bool ReloadSupported { get; set; }
        public bool CashoutSupported { get; set; }
        public System.Guid PaymentOptionId { get; set; }
        public bool IsActive { get; set; }
    }
}
