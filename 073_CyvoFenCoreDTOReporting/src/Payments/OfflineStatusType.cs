/*
 * Offline status values; NotOffline comes first, so it is zero and the default.
 */
namespace CyvoFen.Core.DTO.Reporting.Payments
{
    public enum OfflineStatusType
    {
		NotOffline,
		Pending,
		Approved,
		Declined
    }
}
