
/*
 * Declares a class with no fields or methods, so it carries no data or behaviour.
 */
namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    class MercuryRequestGift
    {
    }
}
