/*
 * Outcome states of a print attempt, reported in failover event arguments.
 */
namespace CyvoFen.OrderEntry.PrinterManagement
{
    public enum PrintStatus { Normal, Failed, Queued, Redirected, Success }
}
