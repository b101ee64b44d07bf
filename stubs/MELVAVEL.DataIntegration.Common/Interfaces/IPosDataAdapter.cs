// Stand-in for the MELVAVEL cloud back office: the contract of the point-of-sale data plug-ins it
// loads (003's RenrotecAdapter is one) and calls to publish a site's data.
using System;
using System.Collections.Generic;
using System.IO;
using MELVAVEL.Common;
using MELVAVEL.Common.Infrastructure.Deployment;

namespace MELVAVEL.DataIntegration.Common.Interfaces
{
    public enum DataAdapterType
    {
        DistributableDataAdapter = 1
    }

    public interface IPosDataAdapter
    {
        Guid DeploymentMetricId { get; set; }

        string GetEntityAdapterVersion { get; }

        DataAdapterType GetAdapterType { get; }

        string CreateJsonContent(Dictionary<Guid, List<Guid>> deployData, Guid accountId, PublishNotificationTypes publishNotificationType);

        byte[] CreateCalsavoContent(List<Guid> siteId, Guid dataId, PublishNotificationTypes publishNotificationType);

        CreateCALSAVOResponse CreateCalsavoFileInfo(List<Guid> siteId, Guid dataId, PublishNotificationTypes publishNotificationType, bool generateCALSAVOJsonFile = false);

        string CreateCustomUIWebJsonContent(List<Guid> webServerIds, Guid conceptId, PublishNotificationTypes publishNotificationType);

        void DeleteContentFile(FileInfo file);
    }
}
