namespace Renrotec.PrintEngine.PrintManagement
{

   /// <summary>
   /// convert an order item to printable format; used by print template
   /// </summary>
   public class OrderedItem
   {
      /// <summary>
      /// One-line description of order item
      /// </summary>
      public string Description { get; set; }

      /// <summary>
      /// Order Item quantity
      /// </summary>
      public int Quantity { get; set; }

      /// <summary>
      /// Order Item unit price
      /// </summary>
      public decimal UnitPrice { get; set; }

      /// <summary>
      /// Order item price * quantity
      /// </summary>
      public decimal ExtendedPrice { get; set; }
   }
}
