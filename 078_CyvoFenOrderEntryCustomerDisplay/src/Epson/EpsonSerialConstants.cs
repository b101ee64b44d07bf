/*
 * Holds single-byte command arrays written to the display to control it.
 */
namespace CyvoFen.OrderEntry.CustomerDisplay.Epson
{
    public static class EpsonSerialConstants
    {
        public static readonly byte[] CLR = new byte[] {0x0C};
        
        public static readonly byte[] HOM = new byte[] {0x0B};
    }
}
