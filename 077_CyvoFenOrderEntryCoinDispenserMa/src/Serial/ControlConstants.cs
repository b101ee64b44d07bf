/*
 * ASCII control bytes for serial framing; CommandExtensions opens frames with EOT, wraps data in
 * STX/ETX and ends resets with ENQ.
 */
namespace CyvoFen.OrderEntry.CoinDispenserManagement.Serial
{
    internal static class ControlConstants
    {
        public static readonly byte STX = 0x02;
        public static readonly byte ETX = 0x03;
        public static readonly byte EOT = 0x04;
        public static readonly byte ENQ = 0x05;
        public static readonly byte ACK = 0x06;
    }
}
