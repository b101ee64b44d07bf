namespace Renrotec.KitchenEngine.QSRAdapter.Data
{
    /// <summary>
    ///     Defines all the constants used in Order Entry Process.
    /// </summary>
    public struct Constants
    {
        /// <summary>
        ///     Name of the base port of the KDS systems.
        /// </summary>
        public const int DefaultBasePort = 33040;

        /// <summary>
        ///     Name of the IP address where the KDS systems are installed.
        /// </summary>
        public const string DefaultIpAddress = "";
        
        /// <summary>
        /// The XML network file.
        /// </summary>
        public const string XmlNetworkFile = "ConnectSmartNetwork.xml";

        /// <summary>
        /// Inbox name MSMQ
        /// </summary>
        public const string KitchenServiceInbox = @".\Private$\KitchenServiceInbox";
    }
}
