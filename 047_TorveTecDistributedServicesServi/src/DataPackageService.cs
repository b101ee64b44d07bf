/*
 * Exposes data package operations as a per-call WCF service. Each call builds a fresh
 * DataPackageProcessor for the site, forwards its arguments and returns the processor's result
 * unchanged. The site GUID is read from configuration once, in the static constructor, and shared
 * by all instances. A missing or malformed value therefore fails type initialization for the whole
 * service rather than a single call, and no other state persists between calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;

using TorveTec.Application.ConfigurationChangeManager;
using TorveTec.Application.ConfigurationChangeManager.Data;
using TorveTec.Application.Scheduler;
using TorveTec.Domain.Model.Interfaces;
using TorveTec.Infrastructure.Storage;
using log4net;

namespace TorveTec.DistributedServices.ServiceHost
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, Namespace = "http://www.vendor.example/2011/12/TorveTec")]
    public class DataPackageService : IDataPackageService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static Guid SiteId { get; set; }
        private readonly IDataPackageBuilder Builder;
        static DataPackageService()
        {
            // A null or unparsable SiteId setting throws here, surfacing as a
            // TypeInitializationException on first use of the type.
            SiteId = AppSettings.SiteId ;
        }

        public DataPackageService()
        {
        }

        public void ProcessSelectedPackages(Guid key, List<Guid> packageIds)
        {
            DataPackageProcessor dataPackageProcessor = new DataPackageProcessor(SiteId);
            dataPackageProcessor.ApplyDataPackagePayloads(key, packageIds);
        }

        public List<DataPackage> GetPendingUpdates()
        {
            DataPackageProcessor dataPackageProcessor = new DataPackageProcessor(SiteId);
            return dataPackageProcessor.GetPendingUpdates();
        }

        public bool PendingUpdatesExist()
        {
            DataPackageProcessor dataPackageProcessor = new DataPackageProcessor(SiteId);
            return dataPackageProcessor.ReadyToApplyPackagesExist();
        }

        /// <summary>
        /// endDate may be null; how an open end is treated is decided by the processor.
        /// </summary>
        public List<DataPackage> GetAppliedUpdates(DateTime startDate, DateTime? endDate)
        {
            DataPackageProcessor dataPackageProcessor = new DataPackageProcessor(SiteId);
            return dataPackageProcessor.GetAppliedUpdates(startDate, endDate);
        }

        /// <summary>
        /// status is passed through as a raw int, and the processor's boolean answer is returned as
        /// is.
        /// </summary>
        public bool UpdatePayloadStatus(Guid notificationPayloadId, int status)
        {
            DataPackageProcessor dataPackageProcessor = new DataPackageProcessor(SiteId);
            return dataPackageProcessor.SetPayloadStatus(notificationPayloadId, status);
        }
    }
}
