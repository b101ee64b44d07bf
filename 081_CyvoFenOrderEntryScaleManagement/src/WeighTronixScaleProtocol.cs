/*
 * Reads a weight from a scale on a serial port. GetWeight opens the port named by the scale's COM
 * number and sends the W command, and ReadMessage fills a 64-byte buffer until an ETX byte
 * arrives. Once the port is closed, ParseWeighCommandResponse splits the bytes at LF and CR
 * markers into weight text and a status section. TryGetDisplayedWeight and ParseStatusSection
 * decode those two parts, and GetWeightOrThrow turns motion or capacity flags into faults. A port
 * is opened and disposed on every call, so nothing is kept between readings.
 */
using System;
using System.IO.Ports;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO.Configuration;
using log4net;

namespace CyvoFen.OrderEntry.ScaleManagement
{
    public class WeighTronixScaleProtocol : IScaleCommunicator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int BAUD_RATE = 9600;
        private const int DATA_BITS = 7;
        private const Parity PARITY = Parity.Even;
        private const StopBits STOP_BITS = StopBits.One;
        private const string SEND_COMMAND = "W\r";
        private const int READ_TIMEOUT_MS = 2000;
        /// <summary>
        /// The whole response, through its ETX, must fit in this many bytes, or ReadMessage gives
        /// up and the call ends in a read-error fault.
        /// </summary>
        private const int READ_BUFFER_SIZE = 64;
        private const byte ETX = 0x03;
        private const byte LF = 0x0A;
        private const byte CR = 0x0D;
        /// <summary>
        /// MOTION_MASK tests bit 0 of the first status byte; LOW_CAPACITY_MASK and STATUS_MASK test
        /// bits 0 and 1 of the second status byte, as ParseStatusSection applies them.
        /// </summary>
        private const int MOTION_MASK = 0x01;
        private const int LOW_CAPACITY_MASK = 0x01;
        private const int STATUS_MASK = 0x02;

        /// <summary>
        /// Any exception while opening, writing or reading leaves bytesRead at 0, so every port
        /// problem surfaces as the same read-error fault. Parsing runs outside the try, so a
        /// non-fault exception there, such as ParseStatusSection's InvalidOperationException,
        /// reaches the caller as it is.
        /// </summary>
        public decimal GetWeight(Scale scale)
        {
            Log.DebugFormat("ComPort: {0} | BaudRate: {1} | Parity: {2} | DataBits: {3} | StopBits: {4}", scale.GetComPortString(), BAUD_RATE, PARITY, DATA_BITS, STOP_BITS);

            byte[] buffer = null;
            var bytesRead = 0;
            try
            {
                using (var port = new SerialPort(scale.GetComPortString(), BAUD_RATE, PARITY, DATA_BITS, STOP_BITS))
                {
                    Log.DebugFormat("Opening SerialPort {0}", port.PortName);
                    port.Open();

                    Log.DebugFormat("Sending command: {0}", SEND_COMMAND);
                    port.Write(SEND_COMMAND);

                    // The timeout governs only reads, so it just has to be set before ReadMessage;
                    // a read that waits longer than two seconds throws TimeoutException, which is
                    // caught below.
                    port.ReadTimeout = READ_TIMEOUT_MS;
                    buffer = new byte[READ_BUFFER_SIZE];

                    Log.Debug("Reading from the serial port");
                    bytesRead = ReadMessage(port, buffer, 0);

                    Log.DebugFormat("Bytes read = {0}", bytesRead);
                }
            }
            catch (TimeoutException)
            {
                Log.Error("Read from serial port timed out");
                bytesRead = 0;
            }
            catch (Exception e)
            {
                Log.Error(e);
                bytesRead = 0;
            }

            // A positive count means ReadMessage found an ETX, and that count includes the ETX
            // byte itself.
            if (bytesRead > 0)
            {
                Log.DebugFormat("Bytes read: {0}", BitConverter.ToString(buffer, 0, bytesRead));
                var response = ParseWeighCommandResponse(buffer, 0, bytesRead);
                return GetWeightOrThrow(response);
            }

            throw NewFaultException(CommonResource.faultreason_scale_read_error);
        }

        // Attempts to read a full message before running out of room in the buffer.
        // Returns the total bytes read.
        private int ReadMessage(SerialPort port, byte[] buffer, int offset)
        {
            var total = 0;
            do
            {
                // Each read fills only the free space after the bytes already stored; offset and
                // total advance together, because the caller starts at offset 0.
                var bytesRead = port.Read(buffer, offset, buffer.Length - total);
                if (bytesRead <= 0)
                {
                    Log.Error("Read no bytes from the scale");
                    return 0;
                }

                // Only the newly read bytes are searched. The returned count runs through the ETX:
                // for example, 10 bytes and then 8 more with the ETX at index 15 gives 16. Any
                // bytes after the ETX are dropped.
                var indexOfETX = Array.IndexOf(buffer, ETX, total, bytesRead);
                if (indexOfETX > -1)
                {
                    return indexOfETX + 1;
                }

                offset += bytesRead;
                total += bytesRead; // advance the offset to the number of bytes read
            } while (total < buffer.Length);
            
            Log.ErrorFormat("Didn't find an ETX. Bytes read: {0}", BitConverter.ToString(buffer));

            // Discard the buffer we already read if we didn't find an ETX. Seems safer.
            return 0; // returns 0 if we didn't find an ETX char
        }

        /// <summary>
        /// Flags are checked in the order motion, under capacity, over capacity, so motion wins
        /// when several are set. The weight is returned whenever no flag is set, even if it is
        /// zero.
        /// </summary>
        private decimal GetWeightOrThrow(WeighCommandResponse response)
        {
            if (response.Status.ScaleInMotion)
            {
                Log.ErrorFormat("Scale is in motion. Weight = {0}", response.Weight);
                throw NewFaultException(CommonResource.faultreason_scale_is_in_motion);
            }

            if (response.Status.UnderCapacity)
            {
                Log.Error("Scale is under capacity");
                throw NewFaultException(CommonResource.faultreason_scale_under_capacity);
            }

            if (response.Status.OverCapacity)
            {
                Log.Error("Scale is over capacity");
                throw NewFaultException(CommonResource.faultreason_scale_over_capacity);
            }

            return response.Weight;
        }

        /// <summary>
        /// Expects LF, weight text and CR, then LF, status bytes and CR. Indexing starts at buffer
        /// index 0, and the marker searches stay within count bytes.
        /// </summary>
        public WeighCommandResponse ParseWeighCommandResponse(byte[] buffer, int offset, int count)
        {
            int index = 0;

            // message must start with LF
            if (buffer[index] != LF)
            {
                Log.Error("Message did not start with LF");
                throw NewFaultException(CommonResource.faultreason_scale_read_error);
            }

            // find the end of the weight section
            var firstCR = Array.IndexOf(buffer, CR, 1, count - 1);
            // A missing first CR means the frame cannot be split, so it is reported as a read
            // error.
            if (firstCR < 0)
            {
                Log.Error("Could not find the first CR");
                throw NewFaultException(CommonResource.faultreason_scale_read_error);
            }

            // find the end of the status section
            var indexOfLF = Array.IndexOf(buffer, LF, firstCR, count - firstCR);

            // The scale only sent a status with no weight. We can throw the appropriate exception.
            if (indexOfLF < 0)
            {
                Log.Warn("Scale only sent a status section");
                // With no second LF, the bytes between the leading LF and the first CR are taken
                // as the status. Weight stays 0, so unless a flag triggers a fault, ScaleManager
                // rejects the zero reading.
                var statusOffset = index + 1;
                var statusCount = firstCR - statusOffset;
                return new WeighCommandResponse
                           {
                               Status = ParseStatusSection(buffer, statusOffset, statusCount),
                           };
            }

            // find the end of the entire message
            var secondCR = Array.IndexOf(buffer, CR, indexOfLF, count - indexOfLF);
            // A status section that is never closed by a CR also counts as a malformed frame.
            if (secondCR < 0)
            {
                Log.Error("Could not find the second CR");
                throw NewFaultException(CommonResource.faultreason_scale_read_error);
            }

            decimal displayedWeight;
            WeighCommandResponse weighCommandResponse;
            // The weight text runs from index 0 up to the first CR, leading LF included. Text that
            // cannot be parsed gives a weight of 0 rather than a fault.
            if (TryGetDisplayedWeight(buffer, index, firstCR - index, out displayedWeight))
            {
                weighCommandResponse = new WeighCommandResponse
                {
                    Weight = displayedWeight,
                };
            }
            else
            {
                weighCommandResponse = new WeighCommandResponse
                {
                    Weight = decimal.Zero,
                };
            }
            
            // The status section is taken to start right after the second LF.
            weighCommandResponse.Status = ParseStatusSection(buffer, indexOfLF + 1, secondCR - indexOfLF + 1);
            return weighCommandResponse;
        }

        private StatusCommandResponse ParseStatusSection(byte[] buffer, int offset, int count)
        {
            // All status sections should start with an 'S', but treat
            // anything as a status that is not part of the weight section.
            if (buffer[offset] == (byte)'S')
            {
                // Skipping the leading S leaves the two flag bytes at offset and offset + 1.
                offset++;
                count--;   
            }

            if (count < 2)
            {
                // This is an InvalidOperationException, not a fault, so ScaleManager turns it into
                // an internal-error fault.
                throw new InvalidOperationException("Scale did not send at least two status bytes.");
            }

            // For example, a second byte of 0x32 has bit 1 set and bit 0 clear, so OverCapacity is
            // true and UnderCapacity is false.
            return new StatusCommandResponse
                       {
                           ScaleInMotion = (MOTION_MASK & buffer[offset]) != 0,
                           UnderCapacity = (LOW_CAPACITY_MASK & buffer[offset + 1]) != 0,
                           OverCapacity = (STATUS_MASK & buffer[offset + 1]) != 0,
                       };
        }

        private FaultException NewFaultException(string message)
        {
            // The same resource text serves as both the fault detail and the fault reason.
            return new FaultException<RenrotecScaleException>(new RenrotecScaleException(message), message);
        }

        private bool TryGetDisplayedWeight(byte[] buffer, int offset, int count, out decimal weight)
        {
            offset++;   // The first byte is a LF that we need to skip
            count--;
            var sb = new StringBuilder();
            var weightDigits = Encoding.ASCII.GetChars(buffer, offset, count);
            foreach (var character in weightDigits)
            {
                // Only digits, '.' and '-' are kept, so LF followed by " 12.50 lb" becomes 12.50;
                // text with no digits fails to parse.
                if (Char.IsDigit(character) || character == '.' || character == '-')
                {
                    sb.Append(character);
                }
            }
            return decimal.TryParse(sb.ToString(), out weight);
        }

        public class WeighCommandResponse
        {
            public decimal Weight { get; set; }
            public StatusCommandResponse Status { get; set; }
        }

        public class StatusCommandResponse
        {
            public bool ScaleInMotion { get; set; }
            public bool UnderCapacity { get; set; }
            public bool OverCapacity { get; set; }
        }
    }
}
