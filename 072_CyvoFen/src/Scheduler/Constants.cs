namespace CyvoFen.Scheduler
{
    /// <summary>
    /// Constants Used to define DataContractAttributes
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The data contract namespace.  The namespace references are also used throughout the code so change this value and it will be propagated.
        /// </summary>
        public const string DATACONTRACT_NAMESPACE = "http://schemas.scheduler.example/2014/09/CyvoFen.Scheduler";
    }
}
