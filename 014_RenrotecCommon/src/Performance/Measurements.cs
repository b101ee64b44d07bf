namespace Renrotec.Common.Performance
{
    /// <summary>
    /// Process-wide gauges shared through static fields; each named region groups the fields that
    /// one component reports.
    /// </summary>
    public class Measurements
    {
        #region DispatcherTimedSubscriber measurements

        public static long DispatchSocketMessagesQueueLength;

        #endregion

        #region EventHostedObject measurements

        public static long NotifyListenersWaitQueueLength;

        #endregion

        #region NMRFImpl measurements

        public static long TransactionNumberQueueLength;

        #endregion

        #region KitchenSchedulerTimedSubscriber

        public static long KitchenPrinterQueueLength;

        #endregion

        #region SqlCEMetrics

        /// <summary>
        /// Average per query in milliseconds over the interval, kept beside the interval's count
        /// and total duration.
        /// </summary>
        public static double SqlCEMetricsIntervalAvgQueryMS;
        public static long SqlCEMetricsIntervalTotalQueryCount;
        public static long SqlCEMetricsIntervalTotalDurationMS;

        #endregion
    }
}
