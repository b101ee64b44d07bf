/*
 * Describes a print queue's condition as settable fault flags plus a start and until time-of-day
 * pair.
 */
namespace CyvoFen.OrderEntry.PrinterManagement
{
    public interface IQueueState
    {
        bool HasPaperProblem { get; set; }
        bool IsInError { get; set; }
        bool IsDoorOpened { get; set; }
        bool IsOffline { get; set; }
        bool IsOutOfMemory { get; set; }
        bool IsOutOfPaper { get; set; }
        bool IsOutputBinFull { get; set; }
        bool IsNotAvailable { get; set; }
        bool IsPaperJammed { get; set; }
        bool IsPaused { get; set; }
        bool NeedUserIntervention { get; set; }

        /// <summary>
        /// Plain integers here; their meaning comes from whatever source fills them in.
        /// </summary>
        int StartTimeOfDay { get; set; }
        int UntilTimeOfDay { get; set; }
    }
}
