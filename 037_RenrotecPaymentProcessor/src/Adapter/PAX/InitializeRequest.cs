/*
 * Empty message class whose only data is its PaxMessage tag "A00".
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{   
    [PaxMessage("A00")]
    class InitializeRequest
    {
    }
}
