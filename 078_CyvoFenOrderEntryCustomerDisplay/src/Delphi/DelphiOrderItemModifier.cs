namespace CyvoFen.OrderEntry.CustomerDisplay.Delphi
{
    /// <summary>
    /// A modifier line (component or serving option) sent to a Delphi OCS display under its item.
    /// </summary>
    public class DelphiOrderItemModifier
    {
        public string Description { get; set; }

        public double Price { get; set; }

        public int ItemCode { get; set; }

        public string ModifierCode { get; set; }

        public int Quantity { get; set; }
    }
}
