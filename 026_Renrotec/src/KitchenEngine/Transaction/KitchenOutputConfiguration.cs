namespace Renrotec.KitchenEngine.Transaction
{
    /// <summary>
    /// Defines the Kitchen Output Configuration that holds the configuration options
    /// for the Transaction to determine how it will output to the kitchen.
    /// </summary>
    public class KitchenOutputConfiguration
    {


        #region Public Properties


        /// <summary>
        /// Determines whether the Kitchen System is notified of Order Item movement throughout the
        /// order item route.
        /// </summary>
        /// <returns>True if stations are notified</returns>
        public bool NotifyStationsEnabled { get; set; }

        /// <summary>
        /// Indicates that seat numbers are enabled.
        /// </summary>
        /// <returns>True if enabled; False if disabled</returns>
        public bool SeatNumbersEnabled { get; set; }

        /// <summary>
        /// Indicates that Like Items will be consolidated for the kitchen.
        /// </summary>
        public bool ConsolidateLikeItems { get; set; }

        #endregion




    }
}
