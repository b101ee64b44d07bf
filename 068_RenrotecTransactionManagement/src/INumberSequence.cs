/*
 * Contract for a named sequence that hands out the next integer on request.
 */
namespace Renrotec.TransactionManagement
{
    internal interface INumberSequence
    {
        string Name { get; }
        int GetNext();
    }
}
