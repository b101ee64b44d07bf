namespace Renrotec.ManagementInspector.Objects.Display
{
    /// <summary>
    /// One order item as the order item panel lists it.
    /// </summary>
    public class OrderItemDisplay
    {
    }
}
