/*
 * Contract for obtaining an IDepositController, with no arguments needed.
 */
namespace Renrotec.PaymentProcessor
{
    public interface IDepositControllerFactory
    {
        IDepositController GetDepositController();
    }
}
