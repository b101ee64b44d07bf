/*
 * Encodes dispenser commands into serial frames. A dispense frame is EOT, CMD, STX, the amount as
 * ASCII digits, ETX and an XOR checksum. A reset frame is a fixed four bytes: EOT, CMD, RST, ENQ.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using CyvoFen.OrderEntry.CoinDispenserManagement.Commands;

namespace CyvoFen.OrderEntry.CoinDispenserManagement.Serial.TFlex
{
    internal static class CommandExtensions
    {
        public static byte[] ToByteArray(this DispenseByAmountCommand cmd)
        {
            // Each decimal digit becomes its ASCII code, so 25 gives 0x32 0x35.
            var amount = cmd.Amount.ToString().ToCharArray().Select(c => Convert.ToByte(c));

            var bytes = new List<byte>();
            bytes.Add(ControlConstants.EOT);
            bytes.Add(TFlexConstants.CMD);
            bytes.Add(ControlConstants.STX);
            bytes.AddRange(amount);
            bytes.Add(ControlConstants.ETX);

            // The checksum covers bytes from index 3 onward, which are the digits and ETX but not
            // EOT, CMD or STX; for 25 it is 0x32^0x35^0x03 = 0x04.
            var checksum = GetCheckSum(bytes.GetRange(3, bytes.Count - 3));
            bytes.Add(checksum);

            return bytes.ToArray();
        }

        public static byte[] ToByteArray(this ResetCommand cmd)
        {
            var bytes = new byte[] { ControlConstants.EOT, TFlexConstants.CMD, TFlexConstants.RST, ControlConstants.ENQ };

            return bytes;
        }

        // XORs all bytes together and returns the result.
        private static byte GetCheckSum(IEnumerable<byte> bytes)
        {
            var checksum = 0x00;
            foreach (var b in bytes)
            {
                checksum = checksum ^ b;
            }
            return Convert.ToByte(checksum);
        }
        
    }
}
