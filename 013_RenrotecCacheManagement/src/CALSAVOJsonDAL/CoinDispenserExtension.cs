/*
 * Copies every cached CoinDispensers record into a CoinDispenser with its id, COM port, disabled
 * flag and name, one output per input in source order. The Disabled flag is passed on rather than
 * used as a filter, so disabled dispensers appear in the result too.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class CoinDispenserExtension
    {
        public static List<CoinDispenser> GetAllItems(this List<CALSAVOModels.CoinDispensers> coinDispensers)
        {
            return (from cd in coinDispensers
                select new CoinDispenser
                {
                    CoinDispenserId = cd.CoinDispenserId,
                    ComPort = cd.ComPort,
                    Disabled = cd.Disabled,
                    Name = cd.Name
                }).ToList();
        }
    }
}
