using NodaTime;

namespace Renrotec.Common.Utils
{
    /// <summary>
    /// Uses NodaTime types: a LocalDate with no zone, and an OffsetDateTime that carries its own
    /// UTC offset.
    /// </summary>
    public interface IBusinessDateStorage
    {
        LocalDate? GetCurrentBusinessDate();
        OffsetDateTime? GetCurrentBusinessDateStartTime(Offset currentOffset);
        void SetCurrentBusinessDate(LocalDate businessDate, OffsetDateTime businessDateStartDateTime);
    }
}
