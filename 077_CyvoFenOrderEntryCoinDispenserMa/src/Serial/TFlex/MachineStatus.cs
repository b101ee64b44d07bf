/*
 * Internal enum naming TFlex device status codes, covering parity and function errors, busy,
 * low-coin alarm and coins dispensed.
 */
namespace CyvoFen.OrderEntry.CoinDispenserManagement.Serial.TFlex
{
    internal enum MachineStatus
    {
        ParityError = 0x0000,
        FunctionError = 0x0001,
        Busy = 0x0003,
        LowCoinAlarm = 0x0004,
        CoinsDispensed = 0x0005,
    }
}
