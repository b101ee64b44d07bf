/*
 * Internal factory contract that builds an ICoinDispenser from a data-layer CoinDispenser record.
 */
using Renrotec.DAL;

namespace CyvoFen.OrderEntry.CoinDispenserManagement
{
    internal interface ICoinDispenserFactory
    {
        ICoinDispenser Create(CoinDispenser dto);
    }
}
