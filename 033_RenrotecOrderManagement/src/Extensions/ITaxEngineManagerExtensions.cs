using System;
using Renrotec.DAL.DTO.Payments;
using Renrotec.TaxEngine.Management;

namespace Renrotec.OrderManagement
{
    public static class ITaxEngineManagerExtensions
    {
        /// <summary>
        /// Recalculates the check's tax and broadcasts the change, as the tax engine does for a
        /// session's checks.
        /// </summary>
        public static void RecalculateTaxAmount(this ITaxEngineManager taxEngineManager, Check check, Guid deviceId, Guid siteId, Guid sessionId)
        {
            taxEngineManager.RecalculateTaxAmount(check, deviceId, siteId, sessionId, true);
        }
    }
}
