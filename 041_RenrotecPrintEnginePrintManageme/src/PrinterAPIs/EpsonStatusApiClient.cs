using System;
using System.IO;
using System.Reflection;
using Renrotec.Common.Exceptions;
using log4net;
using com.epson.pos.driver;

namespace Renrotec.PrintEngine.PrintManagement.PrinterAPIs
{
    /// <summary>
    /// This class is to communicate directly with the Epson printer via the installed status API reporting tools.
    /// Epson allows you to query onboard printer status and error messages without opening the driver stream.
    /// if the driver stream is already open, this methos can not be used as the status query will error.
    /// </summary>
    public class EpsonStatusApiClient
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private static byte[] commandBytes = new byte[0];
        private static byte[] readBuff = new byte[1];
        private static StatusAPI statusApi = new StatusAPI();

        /// <summary>
        /// Queries the printer's status monitor for the state of the attached cash drawer.
        /// </summary>
        /// <param name="printerName">Name of desired printer</param>
        /// <param name="forcePoll">Whether we need to pull an updated status from the printer - normally false</param>
        public static CashDrawerStatus GetCashDrawerStatus(string printerName, bool forcePoll)
        {
            Log.DebugFormat("Printer name: {0}", printerName);

            try
            {
                // The printer is queried through the status monitor, not the print driver stream.
                statusApi.OpenMonPrinter(OpenType.StatusMonitor, printerName);
                Log.DebugFormat("Printer monitor status: {0}", statusApi.Status.ToString());
                if (statusApi.IsValid)
                {
                    // raw data hack to query the printer for the drawer status
                    using (var commands = new MemoryStream())
                    {
                        // Raw command sent to the printer to ask for its drawer state; the reply
                        // comes back as a single byte.
                        commands.WriteByte(0x1d); // gs
                        commands.WriteByte(0x72); // r
                        commands.WriteByte(0x32); // 2
                        commandBytes = commands.ToArray();
                    }

                    // Waits up to 200 for the single reply byte in readBuff.
                    var statusResult = statusApi.DirectIOEx(commandBytes, ref readBuff, 200, false, 0);
                    Log.DebugFormat("Status response: {0}", readBuff[0]);

                    // The monitor is closed before the result is read, so no return path leaves it
                    // open.
                    statusApi.CloseMonPrinter();
                    if (statusResult == ErrorCode.Success)
                    {
                        Log.DebugFormat("Status response: {0}", readBuff[0]);
                        // Zero is read as closed; any other byte is read as open.
                        if (readBuff[0] == 0)
                        {
                            return CashDrawerStatus.Closed;
                        }
                        else
                        {
                            return CashDrawerStatus.Open;
                        }
                    }
                }
                statusApi.CloseMonPrinter();
                // Thrown only to reach the catch below, which logs it and reports the drawer as
                // unknown.
                throw new Exception("Printer status monitor invalid.");
            }
            catch (Exception e)
            {
                Log.DebugFormat("Error checking drawer status: {0}", e.Message);
                // Any failure is reported as Unknown rather than raised, so callers can tell an
                // error from a shut drawer.
                return CashDrawerStatus.Unknown;
            }
        }
    }
}
