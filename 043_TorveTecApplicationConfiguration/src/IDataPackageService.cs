/*
 * Declares the WCF service contract for data packages: a one-way call that hands over selected
 * package ids with a key, queries for whether pending updates exist, for the pending updates and
 * for updates applied within a date range, and a status update for a payload.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
namespace TorveTec.Application.ConfigurationChangeManager.Data
{
    [ServiceContract(Namespace = "http://www.vendor.example/2011/12/TorveTec")]
    public interface IDataPackageService
    {
        /// <summary>
        /// IsOneWay means the caller gets no reply and no fault back, so this operation must stay
        /// void.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ProcessSelectedPackages(Guid key, List<Guid> packageIds);

        [OperationContract]
        bool PendingUpdatesExist();

        [OperationContract]
        List<DataPackage> GetPendingUpdates();

        [OperationContract]
        List<DataPackage> GetAppliedUpdates(DateTime startDate, DateTime? endDate);

        [OperationContract]
        bool UpdatePayloadStatus(Guid notificationPayloadId, int status);
    }
}
