/*
 * Command to pay out an amount; the serial encoding writes Amount as decimal ASCII digits.
 */
using System;

namespace CyvoFen.OrderEntry.CoinDispenserManagement.Commands
{
    public class DispenseByAmountCommand : CoinDispenserCommand
    {
        public DispenseByAmountCommand(Guid deviceId, int amount) : base(deviceId)
        {
            Amount = amount;
        }

        public int Amount { get; set; }
    }
}
