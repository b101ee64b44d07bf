/*
 * Input for MoneySplitter.Split: an item and its requested quantity, set only by the constructor,
 * which Split multiplies by the amount to price each share.
 */
namespace CyvoFen.OrderEntry.CalculationEngine
{
    public class SplitRequest<T>
    {
        public T Item { get; private set; }
        public decimal RequestedQuantity { get; private set; }

        public SplitRequest(T item, decimal requestedQuantity)
        {
            Item = item;
            RequestedQuantity = requestedQuantity;
        }

        public override string ToString()
        {
            return string.Format("Quantity = {0}, Item = {1}", RequestedQuantity, Item);
        }
    }

    public static class SplitRequest
    {
        /// <summary>
        /// Lets the compiler infer T from the item, so callers need not write the type argument.
        /// </summary>
        public static SplitRequest<T> Create<T>(T item, decimal requestedQuantity)
        {
            return new SplitRequest<T>(item, requestedQuantity);
        }
    }
}
