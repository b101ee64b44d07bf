/*
 * Supplies the IPmsAdapter that is currently in use.
 */
namespace CyvoFen.OrderEntry.PmsManagement
{
    public interface IPmsAdapterFactory
    {
        IPmsAdapter GetCurrentPmsAdapter();
    }
}
