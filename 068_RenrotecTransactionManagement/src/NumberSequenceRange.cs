/*
 * Identifies each independent number sequence, and its ToString text becomes the sequence's name.
 */
namespace Renrotec.TransactionManagement
{
    public enum NumberSequenceRange
    {
        KitchenOrderNumber,
        PaymentNumber,
        PreOrder,
        WebPreOrder,
        CreditCardFileNumber,
        CheckNumber,
        Check,
        PayerId
    }
}
