/*
 * Maps each range to a new sequence named after the enum member, and returns null for a value the
 * switch does not list.
 */
namespace Renrotec.TransactionManagement
{
    internal static class NumberSequenceFactory
    {
        public static NumberSequence Create(NumberSequenceRange range)
        {
            NumberSequence sequence = null;
            // Every declared member is handled, and the only difference between cases is the third
            // constructor argument. PayerId and CreditCardFileNumber pass 99999, while the rest
            // pass int.MaxValue.
            switch (range)
            {
                    case NumberSequenceRange.KitchenOrderNumber :
                    sequence = new NumberSequence(range.ToString(), 1, int.MaxValue, 1);
                    break;
                case NumberSequenceRange.CreditCardFileNumber:
                case NumberSequenceRange.PayerId:
                    sequence = new NumberSequence(range.ToString(), 1, 99999, 1);
                    break;
                case NumberSequenceRange.CheckNumber:
                case NumberSequenceRange.PaymentNumber:
                case NumberSequenceRange.PreOrder:
                case NumberSequenceRange.WebPreOrder:
                case NumberSequenceRange.Check:
            sequence = new NumberSequence(range.ToString(), 1, int.MaxValue, 1);
                    break;
            }
            return sequence;;
        }
    }
}
