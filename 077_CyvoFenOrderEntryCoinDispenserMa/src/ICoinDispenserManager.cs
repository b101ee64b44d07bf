/*
 * Manager contract that registers dispensers from data-layer records and accepts dispense commands
 * carrying a DeviceId.
 */
using System.Collections.Generic;

using Renrotec.DAL;
using CyvoFen.OrderEntry.CoinDispenserManagement.Commands;

namespace CyvoFen.OrderEntry.CoinDispenserManagement
{
    public interface ICoinDispenserManager
    {
        void RegisterCoinDispensers(IEnumerable<CoinDispenser> dtos);
        void DispenseCoins(DispenseByAmountCommand command);
    }
}
