using System;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;

namespace TorveTec.Domain.Model.Interfaces
{
    /// <summary>
    /// A received data package with its receive, cache and apply times and its status.
    /// </summary>
    public interface IDataPackage
    {
        Guid DataPackageId { get; set; }
        Guid PackageId { get; set; }
        int DataPackageNumber { get; set; }
        int PackageTypeId { get; set; }
        string Description { get; set; }
        Guid? DependsOn { get; set; }
        int? PriorityLevel { get; set; }
        string Data { get; set; }
        Guid NotificationId { get; set; }
        DateTime ReceivedOn { get; set; }
        DateTime? AppliedOn { get; set; }
        DateTime? CachedOn { get; set; }
        DataPackageStatus Status { get; set; }
        string Notes { get; set; }
    }
}
