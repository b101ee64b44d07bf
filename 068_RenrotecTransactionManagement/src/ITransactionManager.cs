/*
 * Contract for producing transaction numbers and deleting transactions by age in days.
 */
namespace Renrotec.TransactionManagement
{
    public interface ITransactionManager
    {
        int GenerateTransactionNumber();
        int DeleteTransactions(int daysBack);
    }
}
