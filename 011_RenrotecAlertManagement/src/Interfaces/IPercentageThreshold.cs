/*
 * Contract for computing a percentage figure whose void method leaves the result in the
 * implementer's state.
 */
namespace Renrotec.AlertManagement.Interfaces
{
    public interface IPercentageThreshold
    {
        void CalculatePercentageCheckTotal();
    }
}
