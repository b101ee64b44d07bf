/*
 * Declares the contract for reading pending and applied data packages, applying one package's
 * payloads and setting a single payload's status.
 */
using System;
using System.Collections.Generic;
using TorveTec.Application.ConfigurationChangeManager.Data;

namespace TorveTec.Application.ConfigurationChangeManager
{
    public interface IDataPackageProcessor
    {
        List<DataPackage> GetPendingUpdates();
        bool ReadyToApplyPackagesExist();
        /// <summary>
        /// The end date is nullable, so a caller may pass only a start date.
        /// </summary>
        List<DataPackage> GetAppliedUpdates(DateTime startDate, DateTime? endDate);
        void ApplyDataPackagePayloads(Guid key, List<Guid> parentNotifications);
        bool SetPayloadStatus(Guid notificationPayloadId, int status);
    }
}
