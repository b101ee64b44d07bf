namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// Name, whole-number quantity and unit price only; there is no tax or extended price.
    /// </summary>
    public class OrderItem
    {
        public string Name { get; set; }

        public int Quantity { get; set; }

        public decimal UnitPrice { get; set; }

        
    }
}
