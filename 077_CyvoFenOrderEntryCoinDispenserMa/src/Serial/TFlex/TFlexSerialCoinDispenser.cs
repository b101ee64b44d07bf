/*
 * Drives a coin dispenser over a serial port at 9600 baud with 7 data bits, even parity and one
 * stop bit. A dispense request queues a reset followed by the dispense command, then writes only
 * the reset. When the device replies, the DataReceived handler logs the status and drains the
 * queue. That is how the dispense bytes go out only after the reset has been answered. The queue
 * is locked because requests and the serial event arrive on different threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using CyvoFen.OrderEntry.CoinDispenserManagement.Commands;
using log4net;

namespace CyvoFen.OrderEntry.CoinDispenserManagement.Serial.TFlex
{
    internal class TFlexSerialCoinDispenser : System.IO.Ports.SerialPort, ICoinDispenser
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Queue<CoinDispenserCommand> _commands;

        private const int BAUD_RATE = 9600;
        private const int DATA_BITS = 7;
        private const System.IO.Ports.Parity PARITY = System.IO.Ports.Parity.Even;
        private const System.IO.Ports.StopBits STOP_BITS = System.IO.Ports.StopBits.One;

        public Guid Id { get; private set; }

        public TFlexSerialCoinDispenser(Guid id, int comPort)
            : base("COM" + comPort, BAUD_RATE, PARITY, DATA_BITS, STOP_BITS)
        {
            Id = id;

            this.DataReceived += OnDataReceived;

            _commands = new Queue<CoinDispenserCommand>();

            // Opening the port can fail, for example if the port is missing or busy. The error is
            // only logged and the object is still built, so later writes fail and are logged in
            // SendCommand.
            TryOpenPort();
        }

        private void OnDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                // The wait lets the rest of a reply reach the buffer before ReadExisting takes
                // whatever is there.
                System.Threading.Thread.Sleep(500);
                var data = this.ReadExisting().ToCharArray().Select(c => Convert.ToByte(c)).ToList();

                var builder = new StringBuilder("Response: ");
                data.ForEach(b => builder.Append(b.ToString("X2") + " "));
                Log.Debug(builder.ToString());

                lock (_commands)
                {
                // Data that arrives with no pending command is treated as unsolicited, and its
                // first byte is read as a status byte.
                if (_commands.Count == 0 && data.Count > 0)
                {
                    ResponseLogger.LogMachineStatus(data[0]);
                }

                while (_commands.Count > 0)
                {
                    var command = _commands.Dequeue();

                    if (command.GetType() == typeof(ResetCommand))
                    {
                        if (data.Count > 1)
                        {
                            // The second byte is logged as status after a reset. A reply of one
                            // byte or less logs nothing.
                            ResponseLogger.LogMachineStatus(data[1]);
                        }
                    }
                    else if (command.GetType() == typeof(DispenseByAmountCommand))
                    {
                        Log.InfoFormat("=== Dispensing coins: {0} ===", Id);

                        var dispenseCommand = (DispenseByAmountCommand)command;
                        // Sending from inside the loop means a single reply both finishes the
                        // reset and starts the dispense; the queue is then empty.
                        this.SendCommand(dispenseCommand.ToByteArray());
                    }
                }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void DispenseCoins(DispenseByAmountCommand command)
        {
            var resetCommand = new ResetCommand(command.DeviceId);

            lock (_commands)
            {
            // Clearing first drops any commands left from an earlier request, so only the newest
            // reset and dispense pair is waiting for a reply.
            _commands.Clear();

            _commands.Enqueue(resetCommand);
            _commands.Enqueue(command);
            }

            Log.InfoFormat("=== Sending reset command to Coin Dispenser: {0} ===", Id);

            SendCommand(resetCommand.ToByteArray());
        }

        private void SendCommand(byte[] message)
        {
            try
            {
                Write(message, 0, message.Length);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void TryOpenPort()
        {
            try
            {
                Open();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
