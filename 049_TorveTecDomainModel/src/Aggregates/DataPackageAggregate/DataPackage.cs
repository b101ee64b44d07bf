/*
 * A plain data holder implementing IDataPackage. Every property has a public getter and setter,
 * and the constructor sets nothing, so all values come from the caller. DependsOn, PriorityLevel,
 * AppliedOn and CachedOn are nullable and stay null until set; the other properties start at their
 * type defaults.
 */
using TorveTec.Domain.Model.Interfaces;
using System;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;

namespace TorveTec.Domain.Model.Aggregates.DataPackageAggregate
{
    public class DataPackage : IDataPackage
    {
        public System.Guid DataPackageId { get; set; }
        public System.Guid PackageId { get; set; }
        public int DataPackageNumber { get; set; }
        public int PackageTypeId { get; set; }
        public string Description { get; set; }
        public System.Nullable<System.Guid> DependsOn { get; set; }
        public Nullable<int> PriorityLevel { get; set; }
        public string Data { get; set; }
        public System.Guid NotificationId { get; set; }
        public System.DateTime ReceivedOn { get; set; }
        public Nullable<System.DateTime> AppliedOn { get; set; }
        public Nullable<System.DateTime> CachedOn { get; set; }
        public DataPackageStatus Status { get; set; }
        public string Notes { get; set; }
        public DataPackage()
        {
        }
    }
}
