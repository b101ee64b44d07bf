/*
 * Contract for one dispenser device: its Guid plus a method that carries out a dispense command.
 */
using System;

using CyvoFen.OrderEntry.CoinDispenserManagement.Commands;

namespace CyvoFen.OrderEntry.CoinDispenserManagement
{
    public interface ICoinDispenser
    {
        Guid Id { get; }
        void DispenseCoins(DispenseByAmountCommand command);
    }
}
