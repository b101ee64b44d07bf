using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX.CustomerDisplay
{
    // Line-display commands of the PAX terminal; the terminal answers them with a plain HTTP status.

    [PaxMessage("A10")]
    public class ShowMessageRequest
    {
    }

    [PaxMessage("A12")]
    public class ClearMessageRequest
    {
    }

    [PaxMessage("A14")]
    public class CancelMessageRequest
    {
    }

    [PaxMessage("A16")]
    public class ShowItemRequest
    {
    }
}
