/*
 * Declares one member: the declared tips, as a decimal amount.
 */
namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface IDeclaredTip
    {
        decimal DeclaredTips { get; set; }
    }
}
