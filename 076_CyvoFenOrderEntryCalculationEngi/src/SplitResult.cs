/*
 * Output of MoneySplitter.Split, holding the item, its requested quantity, its cent-rounded money
 * share and a quantity recomputed from that share.
 */
namespace CyvoFen.OrderEntry.CalculationEngine
{
    public class SplitResult<T>
    {
        public T Item { get; internal set; }
        public decimal RequestedQuantity { get; internal set; }
        public decimal ResultQuantity { get; internal set; }
        public decimal SplitAmount { get; internal set; }

        public override string ToString()
        {
            return string.Format("SplitAmount = {0}, Quantity = {1}, Item = {2}", SplitAmount, ResultQuantity, Item);
        }
    }
}
