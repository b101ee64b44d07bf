/*
 * Names five processors, valued 0 to 4 in declaration order.
 */
namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    public enum MagensaProcessors
    {
        Rapid,
        VantivExpress,
        TSYS,
        Chase,
        Heartland
    }
}
