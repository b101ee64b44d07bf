using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;

namespace Renrotec.Reports.DataAccessor
{
    public static class Reporting
    {
        /// <summary>
        ///     Get a list of the adjustment reasons for the given adjustment type
        /// </summary>
        public static List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId)
        {
            // Disposing the client closes its channel factory, which also tears down the channel
            // created below, so the call must finish inside this block.
            using (var client = new ReportingServiceClient())
            {
                var channel = client.ChannelFactory.CreateChannel();

                var adjustmentReasons = channel.GetAdjustmentReasonsByType(adjustmentTypeId);
                return Mapping.Adjustments.MapAdjustmentReasons(adjustmentReasons);
            }
        }
    }
}
