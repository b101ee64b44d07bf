/*
 * A program tied to a payment option by string id, with flags saying whether activation, reload
 * and cashout are supported.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Program
    {
        public bool ActivationSupported { get; set; }
        public bool CashoutSupported { get; set; }
        public string Description { get; set; }
        public int ExternalCode { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public string PaymentOptionId { get; set; }
        public string ProgramId { get; set; }
        public bool ReloadSupported { get; set; }
    }
}
