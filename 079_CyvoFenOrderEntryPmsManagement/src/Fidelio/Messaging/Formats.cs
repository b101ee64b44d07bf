/*
 * Holds the shared pattern that every DTE field is written and parsed with.
 */
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    internal static class Formats
    {
        public static string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
    }
}
