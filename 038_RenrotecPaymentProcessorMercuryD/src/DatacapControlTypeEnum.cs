/*
 * Names the two Datacap controls a request can be sent to; other values are handled as PDCX.
 */
namespace Renrotec.PaymentProcessor.MercuryDSI
{
    public enum DatacapControlTypeEnum
    {
        dsiPDCX,
        dsiEMVX
    }
}
