/*
 * Labor percentage and labor productivity, both held as decimal values.
 */
namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface ILaborStats
    {
        decimal LaborPercentage { get; set; }
        decimal LaborProductivity { get; set; }
    }
}
