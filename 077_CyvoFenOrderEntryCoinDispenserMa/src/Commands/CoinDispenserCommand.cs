/*
 * Abstract base for coin dispenser commands, holding the Guid of the target device.
 */
using System;

namespace CyvoFen.OrderEntry.CoinDispenserManagement.Commands
{
    public abstract class CoinDispenserCommand
    {
        protected CoinDispenserCommand(Guid deviceId)
        {
            DeviceId = deviceId;
        }

        public Guid DeviceId { get; set; }
    }
}
