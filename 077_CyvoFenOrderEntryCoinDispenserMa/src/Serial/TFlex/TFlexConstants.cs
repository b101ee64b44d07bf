/*
 * TFlex command bytes: CMD follows EOT in both encoded frames, and RST selects a reset.
 */
namespace CyvoFen.OrderEntry.CoinDispenserManagement.Serial.TFlex
{
    public static class TFlexConstants
    {        
        public static readonly byte CMD = 0x43;  // C
        public static readonly byte RST = 0x72;  // r

    }
}
