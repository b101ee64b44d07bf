/*
 * Keeps a process-wide map from device id to coin dispenser and forwards each dispense request to
 * the dispenser paired with that device. RegisterCoinDispensers clears and rebuilds the map from
 * the supplied records, asking the factory for one dispenser per enabled record. Disposing empties
 * the map and disposes the removed dispensers. The map is static, so every manager instance reads
 * and replaces the same registrations.
 */
using CyvoFen.OrderEntry.CoinDispenserManagement.Commands;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using Renrotec.DAL;
using log4net;

namespace CyvoFen.OrderEntry.CoinDispenserManagement
{
    internal sealed class CoinDispenserManager : ICoinDispenserManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Several device ids can point to the same dispenser instance, because one dispenser is
        /// created per record and then added once for each of its devices.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, ICoinDispenser> CoinDispensers = new ConcurrentDictionary<Guid, ICoinDispenser>();

        private readonly ICoinDispenserFactory _factory;
        private bool _disposed;

        public CoinDispenserManager(ICoinDispenserFactory factory)
        {
            _factory = factory;
        }

        ~CoinDispenserManager()
        {
            Dispose(false);
        }

        public void RegisterCoinDispensers(IEnumerable<CoinDispenser> dtos)
        {
            try
            {
                // Registration replaces everything: any earlier dispensers are removed and
                // disposed before the new set is built.
                RemoveCoinDispensers();

                foreach (var dto in dtos)
                {
                    Log.DebugFormat("Registering CoinDispenser Id: {0} | Name: {1} | ComPort: {2} | Disabled: {3}", dto.CoinDispenserId, dto.Name, dto.ComPort, dto.Disabled);

                    if (!dto.Disabled)
                    {
                        var dispenser = _factory.Create(dto);

                        foreach (var device in dto.Devices)
                        {
                            // TryAdd keeps the first mapping, so a device id listed under two
                            // records stays with the dispenser registered first.
                            CoinDispensers.TryAdd(device.DeviceId, dispenser);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop but leaves the dispensers added so far registered,
                // so the registration can be partial.
                Log.Error(e);
            }
        }

        public void DispenseCoins(DispenseByAmountCommand command)
        {
            if (CoinDispensers.TryGetValue(command.DeviceId, out ICoinDispenser coinDispenser))
            {
                coinDispenser.DispenseCoins(command);
            }
            else
            {
                Log.WarnFormat("Device is not paired with a coin dispenser: {0}", command.DeviceId);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path passes false and only sets the flag, because the shared dispensers
        /// are released only by an explicit Dispose.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                RemoveCoinDispensers();
            }

            _disposed = true;
        }

        private void RemoveCoinDispensers()
        {
            foreach (var id in CoinDispensers.Keys)
            {
                // Each key is removed and its value disposed, so a dispenser shared by several
                // devices is disposed once per device.
                CoinDispensers.TryRemove(id, out ICoinDispenser coinCounter);

                if (coinCounter is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }
    }
}
