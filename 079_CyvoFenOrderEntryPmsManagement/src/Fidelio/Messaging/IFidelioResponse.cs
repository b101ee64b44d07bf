/*
 * Gives each response a RequestNumber, the same key that IFidelioRequest exposes.
 */
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    public interface IFidelioResponse
    {
        string RequestNumber { get; }
    }
}
