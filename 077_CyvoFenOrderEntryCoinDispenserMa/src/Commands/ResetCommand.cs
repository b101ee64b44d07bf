/*
 * Command carrying only a device id; the serial encoding sends a fixed four-byte reset frame.
 */
using System;

namespace CyvoFen.OrderEntry.CoinDispenserManagement.Commands
{
    public class ResetCommand : CoinDispenserCommand
    {
        public ResetCommand(Guid deviceId) : base(deviceId)
        {
        }
    }
}
