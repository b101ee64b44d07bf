/*
 * Logs each machine status flag from a dispenser status byte as true or false, using the flag's
 * numeric value as its bit position.
 */
using System.Reflection;
using log4net;

namespace CyvoFen.OrderEntry.CoinDispenserManagement.Serial.TFlex
{
    internal static class ResponseLogger
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void LogMachineStatus(byte response)
        {
            LogMachineStatus(response, MachineStatus.ParityError);
            LogMachineStatus(response, MachineStatus.FunctionError);
            LogMachineStatus(response, MachineStatus.Busy);
            LogMachineStatus(response, MachineStatus.LowCoinAlarm);
            LogMachineStatus(response, MachineStatus.CoinsDispensed);
        }

        private static void LogMachineStatus(this byte response, MachineStatus status)
        {
            Log.InfoFormat("{0}: {1}", status, IsBitSet(response, (int)status));
        }

        /// <summary>
        /// For example, b = 0x05 and pos = 2 gives 0x05 &amp; 0x04 = 0x04, which is non-zero, so
        /// the bit is set.
        /// </summary>
        private static bool IsBitSet(this byte b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }
    }
}
