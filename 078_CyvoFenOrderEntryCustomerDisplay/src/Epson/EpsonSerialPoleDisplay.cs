/*
 * Sends Epson display command bytes and UTF-8 text to a customer pole display over the serial port
 * numbered in the display record. Each send opens a new port, writes, then closes and disposes it,
 * all under one lock so concurrent calls run one at a time. DisplayText sends the home command and
 * then the text, while ClearScreen sends the clear command. Errors are logged rather than thrown.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using Renrotec.DAL;

namespace CyvoFen.OrderEntry.CustomerDisplay.Epson
{
    /// <summary>
    ///     Serial port connected Epson Display
    /// </summary>
    internal sealed class EpsonSerialPoleDisplay : PoleDisplayBase, IDisposable
    {
        /// <summary>
        /// These line settings are passed to the SerialPort constructor on every send, so the
        /// display must be configured to match them.
        /// </summary>
        private const int BAUDE_RATE = 9600;
        private const int DATA_BITS = 8;
        private const Parity PARITY = Parity.None;
        private const StopBits STOP_BITS = StopBits.One;
        private readonly Renrotec.DAL.CustomerDisplay _customerDisplayDto;

        private bool _disposed;
        /// <summary>
        /// Holds the array last passed to SendBytes, which is used only for a reference comparison
        /// that skips an immediate resend.
        /// </summary>
        private byte[] _lastData;
        private SerialPort _port;
        private object threadLock = new object();

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("CustomerDisplay");

        /// <summary>
        ///     Initializes a new instance of the <see cref="EpsonSerialPoleDisplay" /> class.
        /// </summary>
        /// <param name="dto"> The dto. </param>
        public EpsonSerialPoleDisplay(Renrotec.DAL.CustomerDisplay dto)
        {
            _customerDisplayDto = dto;
        }

        /// <summary>
        ///     Clears the screen.
        /// </summary>
        public override void ClearScreen()
        {
            SendBytes(EpsonSerialConstants.CLR, "Clear screen");
        }

        /// <summary>
        ///     Releases unmanaged resources.
        /// </summary>
        ~EpsonSerialPoleDisplay()
        {
            Dispose(false);
        }

        /// <summary>
        ///     Displays the text.
        /// </summary>
        /// <param name="text"> The text. </param>
        public override async Task DisplayText(string text)
        {
                // These are two separate sends, each opening its own port. Because the home and
                // text arrays alternate, the resend check does not block repeated DisplayText
                // calls.
                SendBytes(EpsonSerialConstants.HOM);
                SendBytes(System.Text.Encoding.UTF8.GetBytes(text), text);
        }

        private void SendBytes(byte[] data, string text)
        {
            SendBytes(data);
            Log.DebugFormat(text);
        }
        
        private void SendBytes(byte[] data)
        {
            try
            {
                lock (threadLock)
                {
                    // The comparison is by reference. Two ClearScreen calls in a row pass the same
                    // constant array, so the second returns without writing, but equal content in
                    // a new array is still sent.
                    if (_lastData == data)
                        return;
                    // This is recorded before the port check, so if the port is missing, a retry
                    // with the same array is skipped.
                    _lastData = data;

                    // The port name is "COM" plus the configured number, so 3 becomes "COM3". If
                    // the operating system does not list that port, a warning is logged and
                    // nothing is written.
                    if (!SerialPort.GetPortNames().Contains("COM" + _customerDisplayDto.ComPort))
                    {
                        Log.Warn(string.Concat("COM", _customerDisplayDto.ComPort, " not available on operating system."));
                        return;
                    }

                    _port = new SerialPort("COM" + _customerDisplayDto.ComPort, BAUDE_RATE, PARITY, DATA_BITS,
                                           STOP_BITS) {WriteTimeout = 100};
                    _port.Open();
                    if (_port.IsOpen)
                    {
                        _port.Write(data, 0, data.Length);
                        _port.Close();
                    }
                }
            }

            catch (UnauthorizedAccessException uae)
            {
                Log.Error(uae);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                // This runs after early returns too, and then _port still refers to the port from
                // an earlier send.
                lock (threadLock)
                {
                    if (_port != null)
                    {
                        if (_port.IsOpen)
                            _port.Close();
                        _port.Dispose();
                    }
                }
            }
        }

        #region "Dispose"

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     Set to <c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        ///     release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls, or a finalizer running after Dispose, do nothing.
            if (_disposed) return;
            if (disposing)
            {
                if (_port != null)
                    _port.Dispose();
            }
            _disposed = true;
        }

        #endregion "Dispose"
    }
}
