/*
 * Declares a single boolean member, StillOnClock, for the types that carry it.
 */
namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface IStillOnClock
    {
        bool StillOnClock { get; set; }
    }
}
