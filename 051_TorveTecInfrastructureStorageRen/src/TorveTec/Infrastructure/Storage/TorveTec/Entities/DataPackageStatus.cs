/*
 * Status values for a data package, each numbered explicitly so stored integers keep their
 * meaning.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.Entities
{
    public enum DataPackageStatus
    {
        UnApplied = 0,
        Queued = 1,
        InProgress = 2,
        Applied = 3,
        Cached = 4,
        Failed = 5,
        MissingDependentPackages = 6,
        ReadyToApply =7
    }
}
