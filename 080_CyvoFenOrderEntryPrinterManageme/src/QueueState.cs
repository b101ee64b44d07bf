/*
 * Mutable implementation of IQueueState; UnityConfiguration maps System.Printing PrintQueue onto
 * it with AutoMapper, which copies by matching names, and every property here shares its name with
 * a PrintQueue property.
 */
namespace CyvoFen.OrderEntry.PrinterManagement
{
    public class QueueState : IQueueState
    {
        #region IQueueState Members

        public bool HasPaperProblem { get; set; }
        public bool IsInError { get; set; }
        public bool IsDoorOpened { get; set; }
        public bool IsOffline { get; set; }
        public bool IsOutOfMemory { get; set; }
        public bool IsOutOfPaper { get; set; }
        public bool IsOutputBinFull { get; set; }
        public bool IsNotAvailable { get; set; }
        public bool IsPaperJammed { get; set; }
        public bool IsPaused { get; set; }
        public bool NeedUserIntervention { get; set; }

        /// <summary>
        /// When copied from PrintQueue, these count minutes after midnight UTC.
        /// </summary>
        public int StartTimeOfDay { get; set; }
        public int UntilTimeOfDay { get; set; }

        #endregion
    }
}
