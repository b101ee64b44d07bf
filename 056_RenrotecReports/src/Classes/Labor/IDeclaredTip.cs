/*
 * Contract for a record carrying a declared tip amount as a decimal.
 */
namespace Renrotec.Reports.Classes.Labor
{
    public interface IDeclaredTip
    {
        decimal DeclaredTip { get; set; }
    }
}
