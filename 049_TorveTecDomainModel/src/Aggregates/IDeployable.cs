/*
 * Deployers take a database path and a site id, then Deploy processes a payload's file and reports
 * success.
 */
using System;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL;

namespace TorveTec.Domain.Model.Aggregates
{
    public interface IDeployable
    {
        void SetRenrotecCALSAVOPath(string path);
        Guid SiteId { get; set; }
        bool Deploy(NotificationPayload payload, string filePath);
    }
}
