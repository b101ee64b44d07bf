using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.OrderEntry.CalculationEngine.Lookups;
using Renrotec.DAL.Configuration;
using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;

namespace Renrotec.WebServices.Lookups
{
    /// <summary>
    /// The adjustment reasons of the configuration in force.
    /// </summary>
    public class AdjustmentReasonLookup : ILookup<AdjustmentReason>
    {
        public AdjustmentReason SelectById(Guid id)
        {
            AdjustmentReason adjustmentReason;
            return OrderEntryConfiguration.Instance.Definitions.AdjustmentReasons.TryGetValue(id, out adjustmentReason) ? adjustmentReason : null;
        }

        public List<AdjustmentReason> SelectAll()
        {
            return OrderEntryConfiguration.Instance.Definitions.AdjustmentReasons.Values.ToList();
        }
    }
}
