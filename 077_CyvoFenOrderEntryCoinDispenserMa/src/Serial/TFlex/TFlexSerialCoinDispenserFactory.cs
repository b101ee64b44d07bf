/*
 * Builds a TFlexSerialCoinDispenser from a record's CoinDispenserId and ComPort;
 * UnityConfiguration registers it as the ICoinDispenserFactory.
 */
using Renrotec.DAL;

namespace CyvoFen.OrderEntry.CoinDispenserManagement.Serial.TFlex
{
    internal class TFlexSerialCoinDispenserFactory : ICoinDispenserFactory
    {
        public ICoinDispenser Create(CoinDispenser dto)
        {
            return new TFlexSerialCoinDispenser(dto.CoinDispenserId, dto.ComPort);            
        }
    }
}
